/// <summary>
/// A command whose execute calls FireBomb on the cannon given at construction.
/// </summary>
public class BombFireCommand : ICommand {

	Cannon cannon;

	public BombFireCommand(Cannon cannon){

		this.cannon = cannon;
	}

	public void execute(){

		cannon.FireBomb();
	}
}
