// Replacement for the tk2d (2D Toolkit) asset-store plug-in: sprites that keep their colour, sprite
// name and sorting order, and a sprite animator that plays clips frame by frame. Written from the
// game's calls; there is no art, so nothing is drawn.
using System;
using UnityEngine;

public static class tk2dSystem
{
	/// <summary>
	/// The sprite set in use ("1x" or "2x").
	/// </summary>
	public static string CurrentPlatform { get; set; } = "1x";
}

/// <summary>
/// Sprite collections are built by tk2d's editor tools; none is built here.
/// </summary>
public class tk2dSpriteCollectionData
{
}

[RequireComponent(typeof(Renderer))]
public class tk2dBaseSprite : MonoBehaviour
{
	[SerializeField] Color spriteColor = Color.white;
	[SerializeField] string currentSpriteName;

	public Color color { get => spriteColor; set => spriteColor = value; }

	public string spriteName => currentSpriteName;

	public int SortingOrder
	{
		get => GetComponent<Renderer>().sortingOrder;
		set => GetComponent<Renderer>().sortingOrder = value;
	}

	public void SetSprite(string name) => currentSpriteName = name;
}

public class tk2dSprite : tk2dBaseSprite
{
}

public class tk2dSpriteAnimationFrame
{
	/// <summary>
	/// Reaching a frame with an event calls the animator's AnimationEventTriggered.
	/// </summary>
	public string eventInfo = string.Empty;
}

public class tk2dSpriteAnimationClip
{
	public enum WrapMode
	{
		Loop,
		Once
	}

	public string name = string.Empty;
	public tk2dSpriteAnimationFrame[] frames = new tk2dSpriteAnimationFrame[0];
	public float fps = 30;
	public WrapMode wrapMode = WrapMode.Loop;

	public tk2dSpriteAnimationFrame GetFrame(int frame) => frames[frame];
}

/// <summary>
/// Plays clips from its library: each frame of the game advances the clip at its fps. A clip that
/// plays once stops at its end and calls AnimationCompleted; a looping clip wraps.
/// </summary>
public class tk2dSpriteAnimator : MonoBehaviour
{
	public tk2dSpriteAnimationClip[] library;

	public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;
	public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip, int> AnimationEventTriggered;

	tk2dSpriteAnimationClip clip;
	float clipTime;
	int lastFrame;

	public void Play(string name)
	{
		clip = Array.Find(library, c => c.name == name);
		clipTime = 0;
		lastFrame = -1;
	}

	public bool IsPlaying(string name) => clip != null && clip.name == name;

	void Update()
	{
		if (clip == null || clip.frames.Length == 0)
		{
			return;
		}
		tk2dSpriteAnimationClip playing = clip;
		int count = playing.frames.Length;
		int reached = (int)(clipTime * playing.fps);
		if (playing.wrapMode == tk2dSpriteAnimationClip.WrapMode.Once && reached >= count)
		{
			clip = null;
			AnimationCompleted?.Invoke(this, playing);
			return;
		}
		for (int f = lastFrame + 1; f <= reached; f++)
		{
			lastFrame = f;
			if (playing.frames[f % count].eventInfo.Length > 0)
			{
				AnimationEventTriggered?.Invoke(this, playing, f % count);
			}
			if (clip != playing)
			{
				return;
			}
		}
		clipTime += Time.deltaTime;
	}
}
