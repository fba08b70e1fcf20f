// Stand-in for the Elegant.Ui ribbon library: named commands. A control whose CommandName (or
// Command) is set raises that command's Executed when it is used.
using System;
using System.Collections.Generic;

namespace Elegant.Ui
{
    public class Command
    {
        static readonly Dictionary<string, Command> commands = new Dictionary<string, Command>();

        public Command(string name)
        {
            Name = name;
            commands[name] = this;
        }

        internal string Name { get; }

        public event EventHandler<CommandExecutedEventArgs> Executed;

        internal static Command Find(string name)
        {
            Command command = null;
            if (name != null)
                commands.TryGetValue(name, out command);
            return command;
        }

        internal static void Execute(string name, object sender) => Find(name)?.Execute(sender);

        internal void Execute(object sender) => Executed?.Invoke(sender, new CommandExecutedEventArgs());
    }

    public class CommandExecutedEventArgs : EventArgs
    {
    }
}
