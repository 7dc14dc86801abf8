/*
 * A plain holder pairing an id with a count; the constructor does nothing.
 */
using UnityEngine;
using Logic;

public class SGood
{
	public SGood ()
	{
	}
	public int m_id;
	public int m_count;
}
