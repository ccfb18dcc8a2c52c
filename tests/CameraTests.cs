/*
 * Checks the follow cameras and the mouse-drag camera against the unit held in game.iam, reading
 * their positions after two steps.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class CameraTests : World
{
    [Fact]
    public void Cameras_follow_the_unit_under_control_with_damping_and_pins()
    {
        var game = Easy();
        game.iam = Obj("P", 0, 0, 0);
        var follow = Add<Cam_follow>("cam", 0, 10, -10);
        var pinned = Add<MyFuckingCam>("cam2", 0, 5, -10);
        pinned.fix_pos = new Vector3(0, 7, 0);
        var chase = Add<MyFuckingCam>("cam3");
        chase.target = Obj("car", 0, 0, 77).transform;
        Step(2);
        // The chase camera is expected three units above its target at (0, 0, 77).
        Assert.Equal(new Vector3(0, 3, 77), chase.transform.position);
        Assert.Same(game.iam.transform, follow.target);
        Assert.Equal(-10, follow.transform.position.z, 3);
        Assert.InRange(follow.transform.position.y, 5.1f, 9.9f);
        // An angle of zero to minus the position means the camera faces the origin, where P
        // stands.
        Assert.Equal(0, Vector3.Angle(follow.transform.forward, -follow.transform.position), 2);
        Assert.Equal(7, pinned.transform.position.y, 3);
        Assert.Equal(0, Vector3.Angle(pinned.transform.forward, -pinned.transform.position), 2);
    }

    [Fact]
    public void Special_camera_takes_the_nearest_spot_and_the_drag_camera_clamps()
    {
        var game = Easy();
        game.iam = Obj("P", 0, 0, 0);
        var spots = new List<GameObject> { Obj("near", 0, 3, -2), Obj("far", 0, 3, 40) };
        spots.ForEach(s => s.tag = "Weapon");
        var cam = Add<MyFuckingCam>("cam", 0, 3, 0);
        cam.target = game.iam.transform;
        cam.use_super = cam.special = true;
        cam.inpos = 1;
        Step(2);
        Assert.Same(spots[0], cam.pro);
        Assert.Equal(2 * 0.02f * 30, cam.transform.position.z, 3);

        var drag = Add<Camera>("drag").gameObject.AddComponent<move_cam>();
        Input.SetMouseButton(0, true);
        Input.SetAxis("Mouse X", 2000);
        Input.SetAxis("Mouse Y", -2000);
        Step(2);
        // The huge mouse axes push past the limits, so x is expected to stay at 100 and the field
        // of view at 40.
        Assert.Equal(100, drag.transform.position.x);
        Assert.Equal(40, drag.GetComponent<Camera>().fieldOfView);
        Input.SetMouseButton(0, false);
        Step();
        // Releasing the button is expected to clear the drag vector.
        Assert.Equal(Vector2.zero, game.Drag_vector);
    }
}
