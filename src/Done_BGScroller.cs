/*
 * Moves the object left from its start by time times scrollSpeed, wrapping every tileWidth, so a
 * tiled background loops.
 */
using UnityEngine;

public class Done_BGScroller : MonoBehaviour
{
	public float scrollSpeed;
	public float tileWidth;

	private Vector3 startPosition;

	void Start ()
	{
		startPosition = transform.position;
	}

	void Update ()
	{
		float newPosition = Mathf.Repeat (Time.time * scrollSpeed, tileWidth);
		transform.position = startPosition + Vector3.left * newPosition;
	}
}
