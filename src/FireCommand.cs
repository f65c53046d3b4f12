/// <summary>
/// A command whose execute calls FireBall on the cannon given at construction.
/// </summary>
public class FireCommand : ICommand {

	Cannon cannon;

	public FireCommand(Cannon cannon){

		this.cannon = cannon;
	}

	public void execute(){

		cannon.FireBall();
	}
}
