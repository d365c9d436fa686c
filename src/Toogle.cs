/*
 * A ButtonState that shows onSprite or offSprite according to isOn. While pressed, it shows a copy
 * rebuilt at 0.8 pixels per unit with a centered pivot.
 */
using UnityEngine;

public class Toogle : ButtonState {
	public Sprite onSprite;
	public Sprite offSprite;
	private bool isOn = true;
	
	protected override void render()
	{
		switch (state)
		{
		case State.PRESSED:
			Sprite s = isOn ? onSprite : offSprite;
			s = Sprite.Create(s.texture, new Rect(s.textureRect), new Vector2(0.5f, 0.5f), 0.8f);
			renderer.sprite = s;
			break;
		default:
			if (isOn)
				renderer.sprite = onSprite;
			else
				renderer.sprite = offSprite;
			break;
		}
	}
	
	public void on()
	{
		isOn = true;
	}
	
	public void off()
	{
		isOn = false;
	}
}
