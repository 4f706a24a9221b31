/*
 * Lays out the children of this object on a grid in local space, one cell per child, filling lines
 * of up to maxPerLine cells either left to right or top to bottom, in edit mode as well as play
 * mode. Reposition can be requested before Start, in which case it only sets repositionNow and
 * Update performs it once started; setting repositionNow from the inspector triggers it the same
 * way.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class AUIGrid : MonoBehaviour
{
	public enum Arrangement
	{
		Horizontal,
		Vertical,
	}
	
	public Arrangement arrangement = Arrangement.Horizontal;
	public float cellWidth = 200;
	public float cellHeight = 200;
	public int maxPerLine = 0;
	
	public bool hideInactive = true;
	public bool repositionNow = false;
	public bool sorted = false;

	public bool RepositionOnEnable;
	public bool IsCenter;
	public bool AnchorRight;

	bool mStarted = false;
	
	void Start () 
	{
		mStarted = true;
		Reposition();
	}
	
	void Update()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	static public int SortByName (Transform a, Transform b) { return string.Compare(a.name, b.name); }
	
	public void Reposition()
	{
		if (!mStarted) 
		{
			repositionNow = true;
			return;
		}
		
		Transform myTrans = transform;
		int x = 0;
		int y = 0;
		
		float cx = 0;
		float cy = 0;
		
		int cnt = 0;
		
		for(int i=0; i<myTrans.childCount; i++)
		{
			if(myTrans.GetChild(i).GetActive())
				cnt++;
		}
		
		// Centering uses the count of active children: horizontally with 3 children of width 200,
		// cx is -300 + 100 = -200, giving x positions -200, 0 and 200; it also turns AnchorRight
		// off so only one offset applies.
		if(IsCenter)
		{
			AnchorRight = false;
			if(arrangement == Arrangement.Horizontal)
				cx =  -(cnt / 2f) * cellWidth + (cellWidth/2);
			else
				cx =  (cnt / 2f) * cellHeight - (cellHeight / 2);
		}
		
		if(AnchorRight)
		{
			cx = -cellWidth * (cnt -1);
		}
		
		if (sorted)
		{
			List<Transform> list = new List<Transform>();
			
			for (int i = 0; i < myTrans.childCount; ++i)
			{
				Transform t = myTrans.GetChild(i);
				if (t)
				{
					if (!hideInactive || t.GetActive())
						list.Add(t);
				}
			}
			
			list.Sort(SortByName);
			
			for (int i = 0, imax = list.Count; i < imax; ++i)
			{
				Transform t = list[i];
				
				if (!t.GetActive() && hideInactive) continue;
				
				float z = t.localPosition.z;
				
				t.localPosition = (arrangement == Arrangement.Horizontal) ?	
					new Vector3(cellWidth * x + cx, -cellHeight * y + cy, z) :
						new Vector3(cellWidth * y + cy, -cellHeight * x + cx, z);
				
				// A maxPerLine of 0 keeps everything on one line; with 2, three children land in
				// cells (0,0), (1,0) and (0,1).
				if (++x >= maxPerLine && maxPerLine > 0)
				{
					x = 0;
					++y;
				}
			}
		}
		else
		{
			for (int i = 0; i < myTrans.childCount; ++i)
			{
				Transform t = myTrans.GetChild(i);
				
				if (!t.GetActive() && hideInactive) continue;
				
				float z = t.localPosition.z;
				
				t.localPosition = (arrangement == Arrangement.Horizontal) ?	
					new Vector3(cellWidth * x + cx, -cellHeight * y + cy, z) :
						new Vector3(cellWidth * y + cy, -cellHeight * x + cx, z);
				
				if (++x >= maxPerLine && maxPerLine > 0)
				{
					x = 0;
					++y;
				}
			}
		}
	}
}
