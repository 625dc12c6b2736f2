/*
 * Swaps the attached GUITexture's image between two inspector textures to show an on or off state.
 */
using System;
using UnityEngine;

[Serializable]
public class guiSwitchBehavior : MonoBehaviour
{
    public Texture onTexture;
    public Texture offTexture;
	
	public virtual void SetMode( bool modeBool )
	{
		if ( modeBool )
		{
			guiTexture.texture = onTexture;
		}
		else
		{
			guiTexture.texture = offTexture;
		}
	}
}
