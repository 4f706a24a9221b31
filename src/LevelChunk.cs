using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One cell of LevelGenerator's background grid, linked to its neighbours (null at the edge).
/// Directions are numbered top 0, right 1, bottom 2, left 3; the opposite of d is (d + 2) % 4.
/// </summary>
public class LevelChunk
{
	// One cell of the grid as LevelGenerator lays it out, per direction.
	private static readonly Vector2[] _steps = { new Vector2(0, 2048.0f), new Vector2(1500.0f, 0), new Vector2(0, -2048.0f), new Vector2(-1500.0f, 0) };

	public Vector2 Position;
	public List<GameObject> Objects = new List<GameObject>();

	private readonly LevelChunk[] _links = new LevelChunk[4];

	public LevelChunk(Vector2 position)
	{
		Position = position;
	}

	public LevelChunk Top { get { return _links[0]; } set { _links[0] = value; } }
	public LevelChunk Right { get { return _links[1]; } set { _links[1] = value; } }
	public LevelChunk Bottom { get { return _links[2]; } set { _links[2] = value; } }
	public LevelChunk Left { get { return _links[3]; } set { _links[3] = value; } }

	/// <summary>
	/// Every chunk of this row, left to right.
	/// </summary>
	public List<LevelChunk> Row() { return Line(1); }
	/// <summary>
	/// Every chunk of this column, bottom to top.
	/// </summary>
	public List<LevelChunk> Column() { return Line(0); }

	public LevelChunk GetTop() { return Last(0); }
	public LevelChunk GetRight() { return Last(1); }
	public LevelChunk GetBottom() { return Last(2); }
	public LevelChunk GetLeft() { return Last(3); }

	public void MoveTop(bool withRow) { Move(0, withRow); }
	public void MoveRight(bool withColumn) { Move(1, withColumn); }
	public void MoveBottom(bool withRow) { Move(2, withRow); }
	public void MoveLeft(bool withColumn) { Move(3, withColumn); }

	LevelChunk Last(int dir)
	{
		var chunk = this;
		while (chunk._links[dir] != null)
			chunk = chunk._links[dir];
		return chunk;
	}

	// From the far end opposite to dir towards dir.
	List<LevelChunk> Line(int dir)
	{
		var line = new List<LevelChunk>();
		for (var chunk = Last((dir + 2) % 4); chunk != null; chunk = chunk._links[dir])
			line.Add(chunk);
		return line;
	}

	// With whole, the line across dir moves along and keeps its links within itself. Alone, the
	// chunk leaves its neighbours across dir and joins those at its new place, if any.
	void Move(int dir, bool whole)
	{
		if (whole)
		{
			foreach (var chunk in Line((dir + 1) % 4))
				chunk.MoveAlong(dir);
			return;
		}

		var sides = new[] { (dir + 1) % 4, (dir + 3) % 4 };
		foreach (var side in sides)
			Link(side, null);

		MoveAlong(dir);

		foreach (var side in sides)
		{
			var across = _links[(dir + 2) % 4] == null ? null : _links[(dir + 2) % 4]._links[side];
			Link(side, across == null ? null : across._links[dir]);
		}
	}

	// Leaves its line and goes one cell past the far end towards dir.
	void MoveAlong(int dir)
	{
		var back = (dir + 2) % 4;
		var far = Last(dir);
		if (far != this)
		{
			_links[dir]._links[back] = _links[back];
			if (_links[back] != null)
				_links[back]._links[dir] = _links[dir];
			far._links[dir] = this;
			_links[back] = far;
			_links[dir] = null;
		}
		Position = far.Position + _steps[dir];
	}

	void Link(int side, LevelChunk chunk)
	{
		if (_links[side] != null)
			_links[side]._links[(side + 2) % 4] = null;
		_links[side] = chunk;
		if (chunk != null)
			chunk._links[(side + 2) % 4] = this;
	}
}
