/*
 * Sets local x and y to a small offset on DirectX renderers or to zero otherwise, keeping z, then
 * destroys itself so this runs once.
 */
using System;
using UnityEngine;

public class OIDirectXOffset : MonoBehaviour
{
	private void Awake()
	{
		if (OIUtils.RendererDirectX())
		{
			base.transform.localPosition = new Vector3(0.005f, -0.005f, base.transform.localPosition.z);
		}
		else
		{
			base.transform.localPosition = new Vector3(0f, 0f, base.transform.localPosition.z);
		}
		UnityEngine.Object.Destroy(this);
	}
}
