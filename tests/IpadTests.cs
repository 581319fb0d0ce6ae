using System;
using System.IO;
using Xunit;

/// <summary>The iPad platform (a process of its own: the platform is read once), its sign-ins refused by the stand-ins.</summary>
public class IpadTests {
	[Fact]
	public void OptionsTwitterLoginEndsInTheFailedAlertAndFacebookShowsLoggedOut() {
		string saves = Path.Combine(Path.GetTempPath(), "game-tests-ipad-" + Environment.ProcessId);
		string output = MainMenuTests.RunStart("--platform IPhonePlayer --saves \"" + saves + "\"",
			"wait 5\npress PreferencesButtonClick\nwait 2\npress PrefsTwitterButtonPress\nprompt bob secret\npress PrefsFacebookButtonPress\nshow\n");
		Directory.Delete(saves, true);
		int prompt = output.IndexOf("[prompt] LOGIN TO TWITTER"), failed = output.IndexOf("[alert] TWITTER LOGIN FAILED");
		Assert.True(prompt >= 0 && failed > prompt, output);
		int facebook = output.IndexOf("Facebook: sign-in refused");
		Assert.True(facebook > failed && output.LastIndexOf("PrefsFacebookButtonPress/LoggedInStatusText: LOGGED OUT") > facebook, output);
	}
}
