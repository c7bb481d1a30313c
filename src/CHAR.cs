namespace Yandere {
/// <summary>
/// Named character types (Character.type).
/// </summary>
public enum CHAR {
	MIKU = 45,	// 初音ミク: the type that always shops at the town shop (Character.Update.cs, state 26)
}
}
