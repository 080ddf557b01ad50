/*
 * Walks a first game end to end: menu, help through Play, a round with forward input that shows
 * the jump mode, then game over.
 */
using Xunit;

public class StartTests {
	[Fact]
	public void MenuPlayHelpRoundGameOver() {
		var play = new Play();
		Assert.Contains("active: menu", play.Show());
		Assert.Contains("picture: continue label", play.Run("click 0.6 0.5", "frames 2", "show"));
		string round = play.Run("click 0.5 0.5", "frames 2", "axis Vertical 1", "frames 150", "show");
		Assert.Contains("active: game", round);
		Assert.Contains("modes: jump", round);
		Assert.Contains("active: credits", play.Run("frames 900", "show"));
	}
}
