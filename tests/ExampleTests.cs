using System.IO;
using Xunit;

public class ExampleTests : EngineTest
{
    // The start: the player's shots kill a bot and the bots fire back.
    [Fact]
    public void ExamplePlaysABattle()
    {
        StringWriter output = new StringWriter();
        System.Console.SetOut(output);
        Program.Main();
        System.Console.SetOut(new StreamWriter(System.Console.OpenStandardOutput()) { AutoFlush = true });
        Assert.Contains("Chat: Player killed Bot", output.ToString());
        Assert.Contains("Tank0 is hit", output.ToString());
    }
}
