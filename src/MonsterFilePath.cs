/// <summary>
/// Folder prefixes passed to SpriteInit when loading regular monster or boss sprites.
/// </summary>
public class MonsterFilePath{
	public const string Monster = "monster/";
	public const string Boss = "boss/";
}
