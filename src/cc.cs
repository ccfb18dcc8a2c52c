/// <summary>
/// Starting stat tables read by info.setup through GameManager.Calcul.
/// </summary>
public static class cc
{
    /// <summary>
    /// Through GameManager.Calcul a stat is value + gain × ilvl: at ilvl 3, Boss_Life gives 100 +
    /// 20·3 = 160 and Bot_life 10 + 2·3 = 16.
    /// </summary>
    public static Use.Stat Boss_Life = new Use.Stat { value = 100, gain = 20 };
    public static Use.Stat Boss_atk = new Use.Stat { value = 10, gain = 2 };
    public static Use.Stat Bot_life = new Use.Stat { value = 10, gain = 2 };
    public static Use.Stat Bot_atk = new Use.Stat { value = 2, gain = 1 };
    public static Use.Stat Player_life = new Use.Stat { value = 20, gain = 5 };
    public static Use.Stat Player_dmg = new Use.Stat { value = 5, gain = 1 };
}
