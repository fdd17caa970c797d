/*
 * Text entry with id, timestamp, title, body and an optional thumbnail id.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Post
{
	public string id;
	public DateTime timestamp;
	public string title;
	public string body;
	public string thumbID;

	public Post(string id, DateTime timestamp, string title, string content)
	{
		this.id = id;
		this.timestamp = timestamp;
		this.title = title;
		// The content argument is stored as body; the four-argument form leaves thumbID null.
		body = content;
	}

	public Post(string id, DateTime timestamp, string title, string content, string thumbID) :
		this(id, timestamp, title, content)
	{
		this.thumbID = thumbID;
	}
}
