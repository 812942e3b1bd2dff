using UnityEngine;

/// <summary>
/// A line of text drawn with sprite glyphs. Scripts only set text; drawing the glyphs is the
/// renderer's part.
/// </summary>
public class SpriteText : MonoBehaviour
{
	public string text;
}
