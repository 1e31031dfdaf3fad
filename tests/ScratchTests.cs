using Xunit;
public class ScratchTests
{
	[Fact]
	public void Scratch() => Sandbox.Run(() =>
	{
		Play.Battle();
		Play.TapUntil(() => GameManager._enemyStatus._zakoCount > 3);
		System.Console.WriteLine(Play.Do("show"));
		NumberValue v = new NumberValue(3.4f); v.Multiplied(3.0);
		System.Console.WriteLine(v.GetValue() + " " + v._decimal + " " + v._columnCount);
		Play.NoErrors();
	});
}
