using System.Collections.Generic;

public class CommandInvoker {

	public static readonly CommandInvoker Instance = new CommandInvoker();

	public Dictionary<CommandNames,ICommand> commands = new Dictionary<CommandNames, ICommand>();

	public void SetCommand(CommandNames name, ICommand command){

		commands[name] = command;
	}

	public void RemoveCommand(CommandNames name){

		commands.Remove(name);
	}

	/// <summary>
	/// Does nothing when no command is registered under the name.
	/// </summary>
	public void ExecuteCommand(CommandNames name){

		ICommand command;

		if (commands.TryGetValue(name, out command)) {

			command.execute();
		}
	}
}
