/*
 * Lists the kinds of effect a trigger can have in the game.
 */
namespace Game
{
	public enum TriggerType {None, NextLevel, Kill, OpenDoor, Damage, DestroyObject, NumberedLevel}
}
