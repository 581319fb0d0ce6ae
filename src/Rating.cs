/*
 * Plain data class; the constructor only copies its four arguments into the public fields.
 */
using System;

public class Rating 
{
	public int val; 
	public int triggerValue;
	public String displayName;
	public int spriteFrameNum;
	
	public Rating(int val, int triggerValue, String displayName, int spriteFrameNum)
	{
		this.val = val;
		this.triggerValue = triggerValue;
		this.displayName = displayName;
		this.spriteFrameNum = spriteFrameNum;
	}
};
