// Stands in for Unity's drawing types: no renderer; they hold the values the game sets and reads back.
using System;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		[NonSerialized] internal byte[] data;
		internal Texture2D() : this(2, 2) { }
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public bool LoadImage(byte[] data) { this.data = data; return data != null && data.Length > 0; }
	}
}
