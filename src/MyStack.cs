/*
 * A last-in-first-out stack over a List, pushing and popping at its end; Pop and GetLast throw on
 * an empty stack, and GetIndex counts from the bottom.
 */
using System.Collections.Generic;


	
public class MyStack<T>
{
	private List<T> array = new List<T>();
	
	public MyStack()
	{
		
	}
	
	public void Clear()
	{
		array.Clear();
	}
	
	public void Push(T temp)
	{
		array.Add(temp);
	}
	
	public T Pop()
	{
		T temp =  array[array.Count - 1];
		array.RemoveAt(array.Count - 1);
		return temp;
	}
	
	public T GetLast()
	{
		return array[array.Count - 1];
	}
	
	public int GetLength()
	{
		return array.Count;
	}
	
	public T GetIndex(int i)
	{
		return array[i];
	}
}
