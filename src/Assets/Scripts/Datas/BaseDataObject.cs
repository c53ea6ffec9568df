/*
 * Gives table row classes parse helpers for cell text and matching binary write and read pairs.
 * Numbers are trimmed and parsed with the invariant culture, lists split on commas, and grids
 * split on semicolons and then commas. Arrays are written with their length first so the reader
 * knows how many values follow. Grids are written without their size, so the reader must pass a
 * grid of the same shape.
 */
using System.Globalization;
using System.IO;

/// <summary>
/// A row of a data table: filled cell by cell from the xml (column 1 is the id),
/// saved to and loaded from the bin in the same field order.
/// </summary>
public abstract class BaseDataObject
{
	public int mID;

	public abstract void OnSetValue(int column, string text);
	public abstract void ReadFromStream(BinaryReader br);
	public abstract void WriteToStream(BinaryWriter bw);

	protected static int ToInt(string text)
	{
		// Throws FormatException for non-numeric text, so one bad cell stops the whole row from
		// loading.
		return int.Parse(text.Trim(), CultureInfo.InvariantCulture);
	}

	protected static float ToFloat(string text)
	{
		return float.Parse(text.Trim(), CultureInfo.InvariantCulture);
	}

	// "1,2,3"
	protected static int[] ToInts(string text)
	{
		string[] parts = text.Split(',');
		int[] values = new int[parts.Length];
		for (int i = 0; i < parts.Length; ++i)
			values[i] = ToInt(parts[i]);
		return values;
	}

	protected static float[] ToFloats(string text)
	{
		string[] parts = text.Split(',');
		float[] values = new float[parts.Length];
		for (int i = 0; i < parts.Length; ++i)
			values[i] = ToFloat(parts[i]);
		return values;
	}

	// "1,2;3" -> [0,0]=1 [0,1]=2 [1,0]=3, the rest 0
	protected static void ToGrid(int[,] grid, string text)
	{
		// Rows or columns beyond the grid's size are dropped, and cells the text does not reach
		// keep whatever the grid already held; for example "1,2;3" in a 2x2 grid sets three cells
		// and leaves [1,1] as it was.
		string[] rows = text.Split(';');
		for (int i = 0; i < rows.Length && i < grid.GetLength(0); ++i)
		{
			int[] values = ToInts(rows[i]);
			for (int j = 0; j < values.Length && j < grid.GetLength(1); ++j)
				grid[i, j] = values[j];
		}
	}

	protected static void WriteInts(BinaryWriter bw, int[] values)
	{
		bw.Write(values.Length);
		foreach (int v in values)
			bw.Write(v);
	}

	protected static int[] ReadInts(BinaryReader br)
	{
		// The count is read from the stream first, as WriteInts wrote it, and a negative count
		// makes the array allocation throw.
		int[] values = new int[br.ReadInt32()];
		for (int i = 0; i < values.Length; ++i)
			values[i] = br.ReadInt32();
		return values;
	}

	protected static void WriteFloats(BinaryWriter bw, float[] values)
	{
		bw.Write(values.Length);
		foreach (float v in values)
			bw.Write(v);
	}

	protected static float[] ReadFloats(BinaryReader br)
	{
		float[] values = new float[br.ReadInt32()];
		for (int i = 0; i < values.Length; ++i)
			values[i] = br.ReadSingle();
		return values;
	}

	protected static void WriteGrid(BinaryWriter bw, int[,] grid)
	{
		// Written row by row with no header, so ReadGrid must walk a grid of the same shape in the
		// same order.
		for (int i = 0; i < grid.GetLength(0); ++i)
			for (int j = 0; j < grid.GetLength(1); ++j)
				bw.Write(grid[i, j]);
	}

	protected static void ReadGrid(BinaryReader br, int[,] grid)
	{
		for (int i = 0; i < grid.GetLength(0); ++i)
			for (int j = 0; j < grid.GetLength(1); ++j)
				grid[i, j] = br.ReadInt32();
	}
}
