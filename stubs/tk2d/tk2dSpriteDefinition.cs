// Stand-in for 2D Toolkit: tk2dSpriteDefinition (the name of a sprite).
public class tk2dSpriteDefinition
{
	public string name;
}
