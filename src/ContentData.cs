/*
 * Stores lists of text posts and picks a random entry from one of the four title lists on request.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ContentData
{
	public List<Post> tips = new List<Post>();
	public List<Post> totemTitles = new List<Post>();
	public List<Post> grimTitles = new List<Post>();
	public List<Post> chestTitles = new List<Post>();
	public List<Post> oneLifeTitles = new List<Post>();

	public ContentData()
	{
	}

	public Post GetRandomTotemTitle()
	{
		// Unity's integer Random.Range excludes its upper bound, giving an index from 0 to Count -
		// 1; an empty list makes it return 0 and the indexer then throws.
		return totemTitles[Random.Range(0, totemTitles.Count)];
	}

	public Post GetRandomGrimTitle()
	{
		return grimTitles[Random.Range(0, grimTitles.Count)];
	}

	public Post GetRandomChestTitle()
	{
		return chestTitles[Random.Range(0, chestTitles.Count)];
	}

	public Post GetRandomOneLifeTitle()
	{
		return oneLifeTitles[Random.Range(0, oneLifeTitles.Count)];
	}
}
