/*
 * Pre-instantiates a fixed number of copies of a GameObject and hands them out by toggling a
 * per-slot active flag together with the object's active state, so no objects are created or
 * destroyed after Create. NewItem claims the first free slot, RemoveItem and ClearItem release
 * slots, and enumerating the pool yields only the claimed objects. Create must run first; until
 * then every other call returns null or does nothing.
 */
using UnityEngine;
using System.Collections;

public class MemoryPool : System.IDisposable, System.Collections.IEnumerable
{
	private Item[] table = null;
	
	private class Item
	{
		public bool active = false;
		public GameObject gameObject = null;
	}
	
	public IEnumerator GetEnumerator()
	{
		if (table == null) {yield break;}
		int count = table.Length;
		for(int i = 0; i < count; i++)
		{
			Item item = table[i];
			if (item.active)
				yield return item.gameObject;
		}
	}
	
	public void Create(Object original, int count)
	{
		// Destroys any earlier pool first, so a second Create replaces the previous copies.
		Dispose();
		
		table = new Item[count];
		
		for(int i = 0; i < count; i++)
		{
			Item item = new Item();
			item.active = false;
			// original must be a GameObject, because the as-cast yields null for any other Object
			// type.
			item.gameObject = Object.Instantiate(original) as GameObject;
			item.gameObject.SetActive(false);
			table[i] = item;
		}
	}
	
	public GameObject  NewItem()
	{
		if (table == null) {return null;}
		int count = table.Length;
		for(int i = 0; i < count; i++)
		{
			Item item = table[i];
			if (item.active == false)
			{	
				item.active = true;
				item.gameObject.SetActive(true);
				return item.gameObject;
			}
		}
		
		// The pool never grows, so a full pool returns null.
		return null;
	}
	
	public void  RemoveItem(GameObject  gameObject)
	{
		if (table == null) {return;}
		if (gameObject == null) {return;}
		int count = table.Length;
		for(int i = 0; i < count; i++)
		{
			Item item = table[i];
			// Matching is by reference, and only the first matching slot is released.
			if (item.gameObject == gameObject)
			{
				item.active = false;
				item.gameObject.SetActive(false);
				break;
			}
		}
	}
	
	public void  ClearItem()
	{
		if (table == null) {return;}
		int count = table.Length;
		for(int i = 0; i < count; i++)
		{
			Item item = table[i];
			if (item != null)
			if (item.active)
			{
				item.active = false;
				item.gameObject.SetActive(false);
			}
		}
	}
	
	public void  Dispose()
	{
		if (table == null) {return;}
		int count = table.Length;
		for(int i = 0; i < count; i++)
		{
			Item item = table[i];
			Object.Destroy(item.gameObject);
		}
		table = null;
	}
}
