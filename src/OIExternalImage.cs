/*
 * A coroutine that downloads an image and wraps it in an inactive PackedSprite under
 * RootGameObject. Callers run LoadImage, wait for completed, then check loadedOK before using
 * spriteGO. CleanUp destroys the texture.
 */
using System;
using System.Collections;
using UnityEngine;

public class OIExternalImage : MonoBehaviour
{
	public GameObject spriteGO;

	public PackedSprite spritePS;

	public Texture2D texture;

	private Material mat;

	public bool loadedOK;

	public bool completed;

	public IEnumerator LoadImage(string location)
	{
		WWW www = new WWW(location);
		yield return www;
		if (www.error == null)
		{
			this.loadedOK = true;
			this.texture = new Texture2D(1024, 768, TextureFormat.RGB24, false);
			www.LoadImageIntoTexture(this.texture);
			this.spriteGO = new GameObject();
			this.spriteGO.transform.position = Vector3.zero;
			this.spriteGO.transform.parent = GameObject.Find("RootGameObject").transform;
			this.spritePS = this.spriteGO.AddComponent<PackedSprite>();
			this.spritePS.Anchor = SpriteRoot.ANCHOR_METHOD.UPPER_LEFT;
			this.mat = new Material(Shader.Find("Sprite/Vertex Colored, Fast"));
			this.mat.SetTexture("_MainTex", this.texture);
			// The offset is half of the 10.24 by 7.68 size, and with an upper-left anchor this
			// centres the sprite on its GameObject.
			this.spritePS.SetOffset(new Vector3(-5.12f, 3.84f, 0f));
			this.spritePS.Setup(10.24f, 7.68f, this.mat);
			this.spritePS.SetUVs(new Rect(0f, 0f, 1f, 1f));
			this.spriteGO.active = false;
		}
		this.completed = true;
		www.Dispose();
		www = null;
	}

	public void CleanUp()
	{
		if (this.texture)
		{
			UnityEngine.Object.Destroy(this.texture);
			this.texture = null;
		}
	}
}
