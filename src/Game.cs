/*
 * Root serializable container grouping publisher, content, catalog, player, level and rules data,
 * each given a new instance on creation.
 */
using UnityEngine;

[System.Serializable]
public class Game
{
	public PublisherData publisherData = new PublisherData();
	public ContentData contentData = new ContentData();
	public Catalog catalog = new Catalog();
	public Player player = new Player();
	public Level level = new Level();
	public RulesData rulesData = new RulesData();

	public Game()
	{
	}
}
