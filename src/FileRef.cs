/*
 * Attaches a number and a file location string to a game object; it has no behaviour of its own.
 */
using UnityEngine;

public class FileRef : MonoBehaviour
{
	public int refNum;
	public string fileLocation;
}
