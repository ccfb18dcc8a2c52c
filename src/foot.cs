/// <summary>
/// States of FootBall_Team.ff: Runne is play, the others restarts.
/// </summary>
public enum foot { Runne, Touche, Corner, SixMetre, But }
