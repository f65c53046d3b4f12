/// <summary>
/// A command whose execute calls FireLaser on the cannon given at construction.
/// </summary>
public class LaserFireCommand : ICommand {

	Cannon cannon;

	public LaserFireCommand(Cannon cannon){

		this.cannon = cannon;
	}

	public void execute(){

		cannon.FireLaser();
	}
}
