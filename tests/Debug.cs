using System;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;
public class DebugTests
{
    readonly ITestOutputHelper o;
    public DebugTests(ITestOutputHelper o) { this.o = o; }
    [Fact]
    public void Slope()
    {
        World.ToWorld();
        var m = World.Player.GetComponent<PlayerMovement>();
        World.Hold(1); World.Run(1); World.Hold(0);
        World.Press(World.Input.Fire, 2);
        World.RunUntil(() => !World.Player.Sliding, 60);
        World.Press(World.Input.Switch);
        World.Press(World.Input.Fire, 2);
        World.RunUntil(() => !World.Player.Sliding, 60);
        o.WriteLine($"before pos={World.Player.transform.position} dying={World.Player.Dying} kin={World.Player.rb.constraints}");
        World.Put(-8, 3);
        World.Hold(-1);
        for (int i = 0; i < 80; i++)
        {
            World.Run(1);
            if (i % 4 == 0) o.WriteLine($"{i} pos={World.Player.transform.position} g={m.isGrounded} v={World.Player.rb.velocity} rot={World.Player.playerAnimTransform.rotation} st={World.Player.currentAnimation}");
        }
    }
}
