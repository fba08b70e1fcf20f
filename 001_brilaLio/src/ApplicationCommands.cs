/*
 * Declares one static Elegant.Ui Command per user action, each built with its own name string; the
 * fields are created once with the class, so every reference to a field such as
 * ApplicationCommands.Start reaches the same instance.
 */
using Elegant.Ui;

namespace brilaLio
{
	public sealed class ApplicationCommands
	{
		public ApplicationCommands()
		{
		}

		public static Command AddFiles = new Command("AddFiles");
		public static Command AddFolder = new Command("AddFolder");
		public static Command Start = new Command("Start");
		public static Command Stop = new Command("Stop");
		public static Command RemoveSelection = new Command("RemoveSelection");
		public static Command RemoveAll = new Command("RemoveAll");
		public static Command MoveDown = new Command("MoveDown");
		public static Command MoveUp = new Command("MoveUp");
		public static Command Exit = new Command("Exit");
	}
}
