// Replacement of the helper library MBEasyMod: a popup waits, in the order it was raised, until the game
// (here the example program) shows it and the player picks one of its buttons, which runs that button's action.
// Popups are raised from any thread; none of them reads the console.
using System;
using System.Collections.Concurrent;

namespace MBEasyMod.Notification
{
	public class MBPopup
	{
		public static readonly BlockingCollection<MBPopup> Waiting = new BlockingCollection<MBPopup>();

		public string Title { get; }
		public string Text { get; }
		public (string Text, Action Action)[] Buttons { get; }

		private MBPopup(string title, string text, params (string Text, Action Action)[] buttons)
		{
			Title = title;
			Text = text;
			Buttons = buttons;
		}

		public static void ShowSimplePopup(string title, string text, string affirmativeText, string negativeText, Action affirmativeAction, Action negativeAction)
		{
			Waiting.Add(new MBPopup(title, text, (affirmativeText, affirmativeAction), (negativeText, negativeAction)));
		}

		public static void ShowSimpleNotificationPopup(string title, string text, string buttonText, Action action)
		{
			Waiting.Add(new MBPopup(title, text, (buttonText, action)));
		}

		public static void ShowSimpleAlertPopup(string title, string text, string buttonText, Action action)
		{
			Waiting.Add(new MBPopup(title, text, (buttonText, action)));
		}
	}
}
