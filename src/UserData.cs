/*
 * User profile fields; the parameterless constructor leaves every field at its default, including
 * a null location.
 */
using System;

[Serializable]
public class UserData
{
	public string id;
	public DateTime createdAt;
	public UserType type;
	public string name;
	public string facebookID;
	public string fullName;
	public string pictureURL;
	public Location location;

	public UserData()
	{
	}

	public UserData(string id, DateTime createdAt, string name)
	{
		this.id = id;
		this.createdAt = createdAt;
		this.name = name;

		// Users created with an id, a creation time and a name start as Unregistered.
		type = UserType.Unregistered;
	}
}
