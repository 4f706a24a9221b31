/*
 * Keeps a square grid of (2*ChunkRadius+1) linked LevelChunk cells around the ship and puts one
 * pooled moving object in each cell it generates. Start builds and links the grid, initialises the
 * pool, then generates every chunk reached by walking the centre chunk's Row and each of those
 * chunks' Column. Update keeps Chunk as the centre: when the ship strays too far from it, the
 * cells on the opposite edge are moved ahead and refilled. Objects come from ObjectPool and are
 * handed to their ObjectMover with a fresh start, target and speed.
 */
using UnityEngine;

public class LevelGenerator : MonoBehaviour
{
	public int ChunkRadius;
	public ObjectPool Objects;
	public Transform Ship;

	public int MaxDecorObjects;
	public int MaxEnemyObjects;
	public int DecorObjects;
	public int EnemyObjects;

	public LevelChunk Chunk;

	public void Start()
	{
		LevelChunk[,] map = new LevelChunk[(ChunkRadius * 2 + 1), (ChunkRadius * 2 + 1)];

		for (int i = 0; i < map.GetLength(0); i++)
			for (int j = 0; j < map.GetLength(1); j++)
			{
				// Cells are 1500 wide and 2048 tall and centred on the origin: with ChunkRadius 1,
				// index 0 sits at x -1500 and index 2 at x 1500.
				map[i, j] = new LevelChunk(new Vector2((i - ChunkRadius) * 1500.0f, (j - ChunkRadius) * 2048.0f));

				if (i == ChunkRadius && j == ChunkRadius)
					Chunk = map[i, j];
			}

		for (int i = 0; i < map.GetLength(0); i++)
			for (int j = 0; j < map.GetLength(1); j++)
			{
				// Neighbours outside the array come back null, so edge cells have open links.
				map[i, j].Top = GetChunkFromMap(map, i, j + 1);
				map[i, j].Bottom = GetChunkFromMap(map, i, j - 1);
				map[i, j].Left = GetChunkFromMap(map, i - 1, j);
				map[i, j].Right = GetChunkFromMap(map, i + 1, j);
			}

		// The pool has to exist before GenerateChunk asks it for objects.
		Objects.Init();

		foreach (var chunkObject in Chunk.Row())
			foreach (var chunk in chunkObject.Column())
				GenerateChunk(chunk);
	}

	LevelChunk GetChunkFromMap(LevelChunk[,] map, int i, int j)
	{
		if (i < 0 || i >= map.GetLength(0) || j < 0 || j >= map.GetLength(1))
			return null;

		return map[i, j];
	}

	public void Update()
	{
		var shipPosition = Ship.localPosition;
		// Совсем слева
		if (shipPosition.x - Chunk.Position.x > 1000.0f)
		{
			var top = Chunk.GetLeft();
			top.MoveRight(true);
			GenerateChunksColumn(top);

			Chunk = Chunk.Right;
		}
		// Совсем справа
		if (shipPosition.x - Chunk.Position.x < -1000.0f)
		{
			var top = Chunk.GetRight();
			top.MoveLeft(true);
			GenerateChunksColumn(top);

			Chunk = Chunk.Left;
		}
		// Совсем вверху
		if (shipPosition.y - Chunk.Position.y > 1365.3334f)
		{
			var top = Chunk.GetBottom();
			top.MoveTop(true);
			GenerateChunksRow(top);

			Chunk = Chunk.Top;
		}
		// Совсем внизу
		if (shipPosition.y - Chunk.Position.y < -1365.3334f)
		{
			var top = Chunk.GetTop();
			top.MoveBottom(true);
			GenerateChunksRow(top);

			Chunk = Chunk.Bottom;
		}
	}

	void GenerateChunksRow(LevelChunk root)
	{
		foreach (var chunk in root.Row())
			GenerateChunk(chunk);
	}

	void GenerateChunksColumn(LevelChunk root)
	{
		foreach (var chunk in root.Column())
			GenerateChunk(chunk);
	}

	void GenerateChunk(LevelChunk chunk)
	{
		// Deactivating an object returns it to the pool, because GetObject hands out inactive
		// objects.
		foreach (var obj in chunk.Objects)
			obj.SetActive(false);
		chunk.Objects.Clear();

		// Each chunk gets one object. If the pool has no inactive object, the chunk stays empty.
		AddObjectToRandomPosition(chunk, Objects.GetObject());
	}

	static GameObject AddObjectToRandomPosition(LevelChunk chunk, GameObject obj)
	{
		if (obj != null)
		{
			chunk.Objects.Add(obj);

			var mover = obj.GetComponent<ObjectMover>();

			// Random.Range with ints excludes the upper bound, so this is a 50/50 choice between
			// moving right-to-left and left-to-right.
			if (Random.Range(0, 2) == 0)
			{
				// ±750 is half the chunk width and ±1024 is half its height, so the path runs edge
				// to edge at random heights.
				mover.StartMove = chunk.Position + new Vector2(750, Random.Range(-1024.0f, 1024.0f));
				mover.TargetMove = chunk.Position + new Vector2(-750, Random.Range(-1024.0f, 1024.0f));
			}
			else
			{
				mover.StartMove = chunk.Position + new Vector2(-750, Random.Range(-1024.0f, 1024.0f));
				mover.TargetMove = chunk.Position + new Vector2(750, Random.Range(-1024.0f, 1024.0f));
			}

			// TimeMove 0 with IsMove false makes ObjectMover.Update call Init on its next frame,
			// which restarts the cycle with these values.
			mover.TimeMove = 0;
			mover.IsMove = false;
			// ObjectMover adds deltaTime times this speed to TimeMove, so a crossing takes 10 to
			// 100 seconds.
			mover.SpeedMove = Random.Range(0.01f, 0.1f);

			obj.transform.localPosition = mover.StartMove;
			obj.SetActive(true);

			return obj;
		}

		return null;
	}
}
