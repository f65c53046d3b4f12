/*
 * Shared contracts for commands, touch input, rotation and tutorial touch effects, plus command
 * names, signed rotation directions and parameterless data-fetch delegates.
 */
using UnityEngine.UI;

	public interface ICommand
	{
		void execute ();
	}
	
	public interface IUserInput
	{
		 bool IsTouch();
	}
	
	public interface IRotator
	{
		 void Rotate();	
	}
	
	public enum CommandNames
	{
		FireCommand,
		FireBomb,
		FireLaser,
	}
	
	public enum RotationDirection
	{
		ANTICLOCK_WISE = -1,
		CLOCK_WISE = 1,
	}
	
	public delegate void DataFetched();
	
	public delegate void DataFetchedFromInternet();
	
	public interface ITutorialTouchEffect
	{
		void OnTouch();	
	}
