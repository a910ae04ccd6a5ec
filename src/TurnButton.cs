/*
 * A click passes the serialized value to player.turn with 0 as its first argument.
 */
using UnityEngine;

public class TurnButton : MonoBehaviour {

	private bool lastState;

	[SerializeField]private Player player;

	[SerializeField]private int value;

	private void OnClick(){
		player.turn(0, value);
	}
}
