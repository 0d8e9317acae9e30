/// <summary>
/// Indices into the GameController's skin.customStyles.
/// </summary>
public enum GUIControl {
	Label1,
	BGPause,
	Resume,
	Restart,
	Exit,
	BGGameOver,
	BGLevelComplete,
	Next,
}
