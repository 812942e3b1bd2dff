/*
 * Builds a segmented bar between pointA and pointB, with one segment per LevelManager level and a
 * separator between neighbours, all parented to this object. Each segment is scaled to the spacing
 * width and to segmentHeight, and subclasses restyle it through ChangeSegmentVisuals.
 * currentLevelIndicator moves onto the segment for the score-run mode's current index, or is
 * hidden when no run is active.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GameStuff
{
	public class SRL_ProgressBar: MonoBehaviour
	{
		public int gameModeProgress = -1;

		public GameObject seperatorPrefab;
		protected List<GameObject> seperators;
		
		public GameObject segmentPrefab;
		protected List<GameObject> segments;
		public Vector2 segmentSpriteSize;
		public Vector3 segmentOffset;
		public float segmentHeight;
		
		public Transform pointA;
		public Transform pointB;
		
		public Transform currentLevelIndicator;

		void Start()
		{
			InitBar ();
		}

		protected virtual void InitBar()
		{
			GameMode_SRLevels mode = BaseMetaGame.GetGameModeType<GameMode_SRLevels>(gameModeProgress);

			Vector3 pA = pointA.position;
			Vector3 pB = pointB.position;

			float distance = Vector3.Distance(pA, pB);

			int count = GameLevels.LevelManager.manager.levelProxies.Count;
			// Example: points 10 units apart with 5 levels give spacing 2. Separators sit at 2, 4,
			// 6 and 8, and segment centres at 1, 3, 5, 7 and 9 along the line.
			float spacing = distance/count;

			seperators = new List<GameObject>();

			for(int i = 0; i < count-1; i++)
			{
				Vector3 pos = pA + (pB-pA).normalized * spacing * (i+1);
				Quaternion rot = this.transform.rotation;

				GameObject go = GameObject.Instantiate(seperatorPrefab, pos, rot) as GameObject;
				seperators.Add(go);

				go.transform.parent = this.transform;
			}

			if(currentLevelIndicator != null && mode != null && !mode.playthroughActive)
				currentLevelIndicator.gameObject.SetActive(false);

			segments = new List<GameObject>();

			for(int i = 0; i < count; i++)
			{
				Vector3 pos = pA + (pB-pA).normalized * spacing * (i+0.5f) + segmentOffset;
				Quaternion rot = this.transform.rotation;
				
				GameObject go = GameObject.Instantiate(segmentPrefab, pos, rot) as GameObject;
				segments.Add(go);
				
				go.transform.parent = this.transform;

				// With no mode found, the indicator is neither hidden nor moved.
				if(currentLevelIndicator != null && mode != null && mode.playthroughActive && mode.GetMetaProgressIndex() == i)
				   currentLevelIndicator.position = pos;

				SpriteRenderer ren = go.GetComponent<SpriteRenderer>();
				// Without a SpriteRenderer the size comes from segmentSpriteSize alone.
				float width = (ren != null) ? ren.sprite.rect.width : segmentSpriteSize.x;
				float height = (ren != null) ? ren.sprite.rect.height : segmentSpriteSize.y;

				// A non-zero segmentSpriteSize overrides the sprite's pixel rect. Example: spacing
				// 2 and width 64 give an x scale of 0.03125.
				if(segmentSpriteSize.x != 0 && segmentSpriteSize.y != 0)
				{
					width = segmentSpriteSize.x;
					height = segmentSpriteSize.y;
				}

				go.transform.localScale = new Vector3(spacing/width, segmentHeight/height, 1);

				if(ren != null)
					ChangeSegmentVisuals(i, ren);
			}
		}

		protected virtual void ChangeSegmentVisuals(int i, SpriteRenderer sprt)
		{
		}
	}
}
