using UnityEngine;

/// <summary>
/// Returns true for every frame the button is held, not just the first, so shooting repeats while
/// the button stays down.
/// </summary>
[AddComponentMenu("Input/PlayerControls")]
//A child of the base class, which has controls specific to this game.
public class PlayerControls : PlayerControlsBase 
{
	//Helper function to get the correct A button info from all of the available inputs.
	public bool GetA_Shoot()
	{
		// A connected gamepad takes priority over the keyboard. With neither a gamepad nor a key
		// map, no input is reported.
		if (gamepad != null && gamepad.PlayerConnected()) 
		{
			return gamepad.GetA();
		}
		else if (input == null) 
		{
			return false;
		}
		else 
		{
			return Input.GetKey(input.GetA_Shoot());
		}
	}
	
	//Helper function to get the correct X button info from all of the available inputs.
	public bool GetX_Moon()
	{
		// Reports only the first frame of a press, so one press triggers one moon.
		if (gamepad != null && gamepad.PlayerConnected()) 
		{
			return ButtonDown(gamepad.GetX(), Buttons.X);
		}
		else if (input == null) 
		{
			return false;
		}
		else 
		{
			return Input.GetKeyDown(input.GetX_Moon());
		}
	}
	
	//Helper function to get the correct LB button info from all of the available inputs.
	public bool GetLB_Skip()
	{
		if (gamepad != null && gamepad.PlayerConnected()) 
		{
			return ButtonDown(gamepad.GetLB(), Buttons.LB);
		}
		else if (input == null) 
		{
			return false;
		}
		else 
		{
			return Input.GetKeyDown(input.GetLB_Skip());
		}
	}
	
	//Helper function to get the correct Start/Pause button info from all of the available inputs.
	public bool GetStart_Pause()
	{
		if (gamepad != null && gamepad.PlayerConnected()) 
		{
			return ButtonDown(gamepad.GetStart(), Buttons.Start);
		}
		else if (input == null) 
		{
			return false;
		}
		else 
		{
			return Input.GetKeyDown(input.GetStart_Pause());
		}
	}
}
