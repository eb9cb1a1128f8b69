/*
 * A player of a social service: display name, id and picture (null until one is loaded).
 */
using UnityEngine;

public class SocialFriend {
	public string name;
	public string id;
	public Texture2D photo;

	public SocialFriend(string name, string id, Texture2D photo) {
		this.name = name;
		this.id = id;
		this.photo = photo;
	}
}
