/*
 * Reads a string one tag at a time. Each Read finds the next '<', takes the tag name up to a space
 * or '>', marks tags that start with '/' as closing tags, and for opening tags keeps the trimmed
 * text up to the next '<'. The position in idx carries over between calls.
 */
using UnityEngine;

public class TinyXmlReader
{
	private string xmlString = string.Empty;
	private int idx = 0;
	
	public bool isOpeningTag = false;
	public string tagName = string.Empty;
	public string content = string.Empty;
	
	public TinyXmlReader (string newXmlString)
	{
		xmlString = newXmlString;
	}
	
	private int IndexOf (char _c, int _i)
	{
		for(int i=_i;i<xmlString.Length; i++)
		{
			if(xmlString[i] == _c)
			{
				return i;
			}
		}
		return -1;
	}
	
	public bool Read()
	{
		// Once idx is -1, every later Read returns false.
		if(idx > -1)
		{
			idx = xmlString.IndexOf("<", idx);
		}
		
		if(idx == -1)
		{
			return false;
		}
		
		idx ++;
		
		int closingIdx = IndexOf('>', idx);
		int spacingIdx = IndexOf(' ', idx);
		
		// For "<a x='1'>hi", the space at 2 comes before '>', so tagName is "a" and content is
		// "hi".
		if(spacingIdx == -1 || closingIdx < spacingIdx)
		{
			spacingIdx = closingIdx;
		}
		
		if(closingIdx == -1)
		{
			return false;
		}
		
		tagName = xmlString.Substring(idx, spacingIdx - idx);
		idx = closingIdx;
		
		if(tagName.StartsWith("/"))
		{
			isOpeningTag = false;
			tagName = tagName.Remove(0, 1);
		}
		else
		{
			isOpeningTag = true;
		}
		
		if(isOpeningTag)
		{
			int nextTag = xmlString.IndexOf("<", idx);
			if(nextTag == -1)
			{
				return false;
			}
			
			content = xmlString.Substring(idx+1, nextTag - idx - 1);
			content = content.Trim();
		}
		
		return true;
	}
	
	/// <summary>
	/// Returns false on the closing tag named endingTag, which ends a loop over that element's
	/// children.
	/// </summary>
	public bool Read(string endingTag)
	{
		bool result = Read();
		
		if(tagName == endingTag && !isOpeningTag)
		{
			result = false;
		}
		
		return result;
	}
}
