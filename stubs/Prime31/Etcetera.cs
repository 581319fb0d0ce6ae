// Stand-in for the iOS native dialogs plug-in (EtceteraBinding, EtceteraManager): dialogs print to standard output and the start answers them.
using System;

public static class EtceteraManager {
	public static event Action<string> alertButtonClicked;
	public static event Action<string, string> twoFieldPromptTextEntered;
	/// <summary>The user taps a button of the alert on show.</summary>
	public static void UserClickedAlertButton(string button) { alertButtonClicked?.Invoke(button); }
	/// <summary>The user fills in the two-field prompt on show.</summary>
	public static void UserEnteredTwoFields(string first, string second) { twoFieldPromptTextEntered?.Invoke(first, second); }
}

public static class EtceteraBinding {
	public static void showAlertWithTitleMessageAndButton(string title, string message, string button) {
		Console.WriteLine("[alert] " + title + ": " + message + " [" + button + "]");
	}
	public static void showAlertWithTitleMessageAndButtons(string title, string message, string button1, string button2) {
		Console.WriteLine("[alert] " + title + ": " + message + " [" + button1 + "] [" + button2 + "]");
	}
	public static void showPromptWithTwoFields(string title, string message, string placeholder1, string placeholder2, bool autocorrect) {
		Console.WriteLine("[prompt] " + title + ": " + message + " [" + placeholder1 + "] [" + placeholder2 + "]");
	}
	public static void askForReview(int launchesUntilPrompt, int hoursUntilPrompt, string title, string message, string url) {
		Console.WriteLine("[review] " + title + ": " + message);
	}
}
