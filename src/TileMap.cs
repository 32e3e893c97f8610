/*
 * Builds a battle scene once, in Start, from two XML strings taken from dataContainer: a tile map
 * and an enemy formation, both made of tileset and layer elements with comma-separated cell data.
 * Layers of the tile map create boss units, a flat attribute grid, closed path outlines with a
 * bounding circle, and a starting-touch grid. Formation layers create enemy units wave by wave.
 * Quest items and badges are then spread over bosses and enemies as drops, raid flags are set, and
 * the scroll map and start order are switched on. Cell values are global ids: subtracting the
 * firstgid recorded from a tileset gives a local index, so tileset elements must come before the
 * layers that use them. MapToGamePos turns cell coordinates into scene positions using the tile
 * size read from the map root.
 */
using System;
using System.IO;
using UnityEngine;
using System.Xml;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// All parsing and unit creation happens in Start. The getters return zero or default values until
/// Start has read the map.
/// </summary>
public class TileMap : MonoBehaviour
{
	/// <summary>
	/// Angle in degrees. It is turned into radians at the start of the outline pass and used to
	/// rotate edge directions a quarter turn.
	/// </summary>
	const float RIGHT_ANGLE = 90;
	/// <summary>
	/// Multiplied by the tile height to give the outline offset distance. For a 64-high tile that
	/// is 28.8.
	/// </summary>
	const float HALF_MARGIN = 0.45f;
	public const float LIMIT_TOP = -90;
	public const float LIMIT_BOTTOM = 170;
	const float LIMIT_OFFSET_Y = 0;

	/// <summary>
	/// Receives every unit, list and grid built here. Start uses it without a null check, so it
	/// must be assigned before Start runs.
	/// </summary>
	public BattleManager_Script			mBattleManager;
	/// <summary>
	/// Enabled only at the very end of Start, after every unit and list exists.
	/// </summary>
	public BaseScrollMap				mBaseScrollMap;

	/// <summary>
	/// Map size in cells, from the width and height attributes of the map root.
	/// </summary>
	int									mTileMapWidth;
	int									mTileMapHeight;
	/// <summary>
	/// Size of one cell in scene units, from tilewidth and tileheight. MapToGamePos and the corner
	/// limits depend on these values.
	/// </summary>
	int									mTileTipWidth;
	int									mTileTipHeight;
	/// <summary>
	/// Distance each path vertex is pushed outward, derived from the tile height in Start.
	/// </summary>
	float								mTileTipHalfHeightMargin;

	/// <summary>
	/// Corners of the battle area, the indexes GetPostRaceLimited takes (bit 1 right, bit 2 down).
	/// </summary>
	public static class MAP_POSITION
	{
		public const int MAP_P_LEFT_UP = 0;
		public const int MAP_P_RIGHT_UP = 1;
		public const int MAP_P_LEFT_DOWN = 2;
		public const int MAP_P_RIGHT_DOWN = 3;
	}

	/// <summary>
	/// Filled again on every layer the tile map holds, always with the same values. Before Start it
	/// holds four zero vectors.
	/// </summary>
	Vector2[]							mPostRaceLimited = new Vector2[4];
	public int GetMapWidth()
	{
		return mTileMapWidth;
	}

	public int GetMapHeight()
	{
		return mTileMapHeight;
	}

	public int GetTipWidth()
	{
		return mTileTipWidth;
	}

	public int GetTipHeight()
	{
		return mTileTipHeight;
	}

	/// <summary>
	/// Expects one of the MAP_POSITION constants. Any index outside 0 to 3 throws
	/// IndexOutOfRangeException.
	/// </summary>
	public Vector2 GetPostRaceLimited(int indexPoint)
	{
		return mPostRaceLimited[indexPoint];
	}

	private string							mTilemap;
	private string							mEnemyWaveData;
	/// <summary>
	/// Order matters here: tilesets are registered before layers use them, bosses exist before
	/// drops are assigned, and flags are set last so the battle manager only starts after
	/// everything is built.
	/// </summary>
	void Start()
	{
		// Both strings must already be set on dataContainer when this component starts; Load on a
		// null or empty string throws.
		mTilemap = dataContainer.MapXml;
		mEnemyWaveData = dataContainer.FormationXml;

		int x, y;

		Dictionary<string, int> tilesetMap = new Dictionary<string, int>();
		Dictionary<string, int> formationMap = new Dictionary<string, int>();

		XmlDocument xmlDoc = new XmlDocument();
		// With no resolver, external resources that the XML refers to are not fetched while
		// loading.
		xmlDoc.XmlResolver = null;
		xmlDoc.Load(new StringReader(mTilemap));
		XmlNodeList documentrootnodes = xmlDoc.DocumentElement.ChildNodes;
		// The root element must be named map. Otherwise root is null and the attribute reads below
		// throw.
		XmlNode root = xmlDoc.SelectSingleNode("map");

		XmlDocument xmlDocEvent = new XmlDocument();
		xmlDocEvent.XmlResolver = null;
		xmlDocEvent.Load(new StringReader(mEnemyWaveData));
		XmlNodeList documentrootnodesEvent = xmlDocEvent.DocumentElement.ChildNodes;

		// A missing attribute makes the indexer return null and .InnerText throw. A non-numeric
		// value makes int.Parse throw FormatException.
		mTileMapWidth = int.Parse(root.Attributes["width"].InnerText);
		mTileMapHeight = int.Parse(root.Attributes["height"].InnerText);
		mTileTipWidth = int.Parse(root.Attributes["tilewidth"].InnerText);
		mTileTipHeight = int.Parse(root.Attributes["tileheight"].InnerText);

		// One entry per cell. For example, a 40 by 10 map gives 400.
		mBattleManager.CreateMapList( mTileMapWidth * mTileMapHeight );

		mTileTipHalfHeightMargin = mTileTipHeight * HALF_MARGIN;

		// Children are visited in document order, so a layer that comes before its tileset finds
		// no firstgid.
		foreach (XmlNode node in documentrootnodes)
		{
			switch (node.Name)
			{
			case "tileset":
				// Dictionary.Add throws ArgumentException if two tilesets share a name. The
				// firstgid stored here is subtracted from cell values to get a local index.
				tilesetMap.Add(node.Attributes["name"].InnerText, int.Parse(node.Attributes["firstgid"].InnerText));
				break;
			case "layer":
			{
				//ボスキャラ配置

				int startMapX = 999999;
				// Matches any layer whose name contains Boss, not only an exact name.
				if( node.Attributes["name"].InnerText.IndexOf( "Boss" ) != -1 )
				{
					XmlNode data = node.SelectSingleNode("data");
					// Cells are read row by row. int.Parse accepts the newlines and spaces around
					// each value.
					string[] parts = data.InnerText.Split(',');
					x = 0;
					y = 0;
					foreach (string part in parts)
					{
						// Without a Boss tileset the loop stops at the first cell, so this layer
						// creates no bosses.
						if( tilesetMap.ContainsKey("Boss") == false ) break;

						if (int.Parse(part).Equals(0) == false)
						{
							// For example, with firstgid 33 a cell value of 35 gives cID 2 and
							// picks mBossUnitObj[2], mBossParam[2] and the other boss tables at
							// that index.
							int cID = int.Parse(part) - tilesetMap["Boss"];
							var obj = Instantiate( mBattleManager.mBattleRoot.mBossUnitObj[ cID ], new Vector3( 0.0f, 0.0f, 0.0f ), Quaternion.identity );


							// Passing true also reaches disabled audio sources, so they start at
							// the current effect volume.
							AudioSource[] assb = obj.GetComponentsInChildren<AudioSource>( true );
							foreach( AudioSource sou in assb )
							{
								sou.volume = CommonAudio.GetSeVolume();
							}

							obj.SetActive( true );

							// The prefab copy becomes the child of a new object that carries the
							// BossUnit component. This wrapper is the object that gets positioned.
							GameObject bossobj = new GameObject ();
							bossobj.name = "Boss" + cID.ToString ();
							bossobj.AddComponent<BossUnit> ();
							obj.transform.parent = bossobj.transform;

							BossUnit bossunit = bossobj.transform.GetComponent<BossUnit> ();
							bossunit.SetBossFirstInit ( mBattleManager );

							bossunit.SetChildrenObject ( obj );

							bossunit.SetBossParam( mBattleManager.mBattleRoot.mBossParam[ cID ] );
							bossunit.SetDropItemParam( mBattleManager.mBattleRoot.mBossDropItemParam[ cID ] );

							// The DamagePosition fallback is used only when SetDamageFixPosition
							// returns false.
							if( bossunit.SetDamageFixPosition( obj.transform.GetComponentInChildren<DamageFixPosition>() ) == false )
							{
								bossunit.SetDamagePosition( obj.transform.GetComponentInChildren<DamagePosition>() );
							}

							// Bullet parameters are applied only when paramBulletID is 0 or more.
							if( mBattleManager.mBattleRoot.mBossParam[ cID ].paramBulletID > -1 )
							{
								bossunit.SetBulletParam( mBattleManager.mBattleRoot.mBossBulletParam[ cID ],
								                        bossunit.GetArmyType(), bossunit.GetElementType() );
							}

							float x2 = 0.0f;
							float y2 = 0.0f;
							MapToGamePos(x, y, out x2, out y2);
							y2 = y2;

							// The unit's own vertical offset is subtracted from the cell centre.
							bossobj.transform.localPosition = new Vector3(x2, y2 - bossunit.GetOffsetY(), 0.0f);
							// The boss count is used as the slot index before it is incremented
							// below. Bosses therefore fill slots 0, 1, 2 in row-major scan order,
							// and the slot equals the ID.
							mBattleManager.SetBossUnit( mBattleManager.GetBossCount(), bossunit );

							bossunit.SetID( mBattleManager.GetBossCount());

							bossunit.SetBasePos();

							bossunit.ForceCalcInitPos();

							bossunit.SetStartMapX( x );

							// Tracks the leftmost starting column among the bosses of this layer.
							if( startMapX > x ) startMapX = x;

							mBattleManager.AddBossCount();

							mBattleManager.SetBossEnd(false);
						}
						x++;
						// Wraps to the next row once the column reaches the map width.
						if (x == mTileMapWidth)
						{
							x = 0;
							y++;
						}
					}
				}

				// With two or more bosses, every boss that starts in the leftmost column gets
				// SetNonActiveMoveFlag(true). For example, columns 30, 30 and 35 flag the first
				// two. For layers without bosses startMapX stays 999999, so nothing matches.
				if( mBattleManager.GetBossCount() > 1 )
				{
					for( int bsc = 0; bsc < mBattleManager.GetBossCount(); bsc++ )
					{
						if( startMapX == mBattleManager.GetBossUnit( bsc ).GetStartMapX() )
						{
							mBattleManager.GetBossUnit( bsc ).SetNonActiveMoveFlag( true );
						}
					}
				}

				//マップ属性作成
				if( node.Attributes["name"].InnerText.IndexOf( "MapAttr" ) != -1 )
				{
					// Index into the flat grid. It equals y times width plus x because cells
					// arrive row by row.
					int att = 0;

					// The MapAttr tileset must be registered, or the lookup below throws
					// KeyNotFoundException. More cells than width times height overflow this
					// array.
					int[] mapData = new int[mTileMapWidth * mTileMapHeight];

					XmlNode data = node.SelectSingleNode("data");
					string[] parts = data.InnerText.Split(',');
					x = 0;
					y = 0;
					foreach (string part in parts)
					{
						if (int.Parse(part) > 0)
						{
							// For example, firstgid 1 and a cell value of 4 give attribute 3.
							// Empty cells become -1.
							mapData[att] = (int.Parse(part) - tilesetMap["MapAttr"]);
						}
						else
						{
							mapData[att] = -1;
						}
						
						att++;

						x++;
						if (x == mTileMapWidth)
						{
							x = 0;
							y++;
						}
					}

					mBattleManager.SetUnitMapAttribute ( mapData );
				}

				mPostRaceLimited[MAP_POSITION.MAP_P_LEFT_UP].x = 0.0f;
				mPostRaceLimited[MAP_POSITION.MAP_P_LEFT_UP].y = 230.0f;
				
				// The right edge is tile width times map width. For example, 64 by 40 gives 2560.
				mPostRaceLimited[MAP_POSITION.MAP_P_RIGHT_UP].x = ( mTileTipWidth * mTileMapWidth );
				mPostRaceLimited[MAP_POSITION.MAP_P_RIGHT_UP].y = 230.0f;
				
				mPostRaceLimited[MAP_POSITION.MAP_P_LEFT_DOWN].x = 0.0f;
				mPostRaceLimited[MAP_POSITION.MAP_P_LEFT_DOWN].y = -150.0f;
				
				mPostRaceLimited[MAP_POSITION.MAP_P_RIGHT_DOWN].x = ( mTileTipWidth * mTileMapWidth );
				mPostRaceLimited[MAP_POSITION.MAP_P_RIGHT_DOWN].y = -150.0f;

				//Limited配置
				for( int cPoint = 0; cPoint < 6; cPoint++ )
				{
					string pointName = "Point" + cPoint;
					if (node.Attributes["name"].InnerText.IndexOf(pointName) != -1)
					{
						ArrayList	arrayXpos = new ArrayList();
						ArrayList	arrayPeaks = new ArrayList();
						ArrayList	arrayCircle = new ArrayList();

						XmlNode data = node.SelectSingleNode("data");
						string[] parts = data.InnerText.Split(',');
						x = 0;
						y = 0;
						foreach (string part in parts)
						{
							if (int.Parse(part).Equals(0) == false)
							{
								// Needs a tileset named Point. Values below 50 become path
								// vertices and higher values become peaks.
								int cID = int.Parse(part) - tilesetMap["Point"];


								float x2 = 0.0f;
								float y2 = 0.0f;
								// Cells in the first or last column or row are pushed one cell
								// outside the map. For example, x 0 becomes -1, which gives game x
								// -32 for 64-wide tiles, so outlines along the border extend past
								// the edge.
								int map_x = x;
								int map_y = y;
								if( map_x == 0 ) { map_x = -1; }
								else if( map_x == ( mTileMapWidth - 1 ) ) { map_x = mTileMapWidth; }

								if( map_y == 0 ) { map_y = -1; }
								else if( map_y == ( mTileMapHeight - 1 ) ) { map_y = mTileMapHeight; }

								MapToGamePos(map_x, map_y, out x2, out y2);
								if (cID < 50){
									// Entries are strings of the form "id,x,y". Later passes split
									// them again on commas.
									arrayXpos.Add(cID + "," + (x2) + "," + y2);
								}
								else{
									arrayPeaks.Add(cID + "," + (x2) + "," + y2);
								}
							}
							x++;
							if (x == mTileMapWidth)
							{
								x = 0;
								y++;
							}
						}

						// Sorting by the leading id fixes the order in which vertices are joined
						// into a closed polygon.
						arrayXpos.Sort(new CompareValClass());

						arrayPeaks.Sort(new CompareValClass());

						float toRight = RIGHT_ANGLE * Mathf.Deg2Rad;

						ArrayList _arrayXpos = new ArrayList();
						ArrayList _arrayPostPoint = new ArrayList ();
						// Vertex neighbours wrap around, so the first vertex's previous one is the
						// last. Both the direction toward the previous vertex and the direction
						// from the next vertex are rotated 90 degrees anticlockwise with the
						// rotation matrix, then summed, normalised, scaled by the margin and added
						// to the vertex.
						for( int cNo = 0; cNo < arrayXpos.Count; cNo++)
						{
							int cNext = ( cNo + 1 ) % arrayXpos.Count;
							int cPrev = cNo - 1;
							if( cPrev < 0 )
							{
								cPrev = arrayXpos.Count - 1;
							}

							string[] work_base = arrayXpos[cNo].ToString().Split(',');
							string[] work_next = arrayXpos[cNext].ToString().Split(',');
							string[] work_prev = arrayXpos[cPrev].ToString().Split(',');

							Vector2		v1 = new Vector2( float.Parse( work_base[ 1 ] ), float.Parse( work_base[ 2 ] ) );
							Vector2		v2 = new Vector2( float.Parse( work_next[ 1 ] ), float.Parse( work_next[ 2 ] ) );
							Vector2		v3 = new Vector2( float.Parse( work_prev[ 1 ] ), float.Parse( work_prev[ 2 ] ) );

							// Worked example: vertex (0,0), previous (-10,0), next (0,10). The two
							// directions are (-1,0) and (0,-1). Rotated they become (0,-1) and
							// (1,0). Their sum, normalised and scaled by 28.8, gives about
							// (20.4,-20.4). With a single vertex both directions are zero, and the
							// point stays on the vertex.
							Vector2 center_end = new Vector2( v3.x - v1.x, v3.y - v1.y );
							Vector2 start_center = new Vector2( v1.x - v2.x, v1.y - v2.y );
							center_end.Normalize ();
							start_center.Normalize ();

							float rotX = center_end.x * Mathf.Cos (toRight) - center_end.y * Mathf.Sin (toRight);
							float rotY = center_end.x * Mathf.Sin (toRight) + center_end.y * Mathf.Cos (toRight);

							float rotXStart = start_center.x * Mathf.Cos (toRight) - start_center.y * Mathf.Sin (toRight);
							float rotYStart = start_center.x * Mathf.Sin (toRight) + start_center.y * Mathf.Cos (toRight);

							Vector2 vWork = new Vector2( rotX + rotXStart, rotY + rotYStart);
							vWork.Normalize ();

							vWork *= mTileTipHalfHeightMargin;
							vWork = vWork + v1;

							_arrayPostPoint.Add ( int.Parse( work_base[ 0 ] ) + "," + vWork.x + "," + vWork.y );
						}

						// A second pass over the offset points adds a per-edge normal. The
						// direction from the next point to this point is rotated 90 degrees. For
						// example, (0,0) to (10,0) gives (-1,0), which rotates to (0,-1). Entries
						// become "id,x,y,nx,ny".
						for (int cNo = 0; cNo < _arrayPostPoint.Count; cNo++)
						{
							int cNext = ( cNo + 1 ) % _arrayPostPoint.Count;
							
							string[] work_base = _arrayPostPoint[cNo].ToString().Split(',');
							string[] work_next = _arrayPostPoint[cNext].ToString().Split(',');

							Vector2		v1 = new Vector2( float.Parse( work_base[ 1 ] ), float.Parse( work_base[ 2 ] ) );
							Vector2		v2 = new Vector2( float.Parse( work_next[ 1 ] ), float.Parse( work_next[ 2 ] ) );
							
							Vector2 start_end = new Vector2( v1.x - v2.x, v1.y - v2.y );
							start_end.Normalize ();

							float rotX = start_end.x * Mathf.Cos (toRight) - start_end.y * Mathf.Sin (toRight);
							float rotY = start_end.x * Mathf.Sin (toRight) + start_end.y * Mathf.Cos (toRight);

							_arrayXpos.Add ( int.Parse( work_base[ 0 ] ) + "," + float.Parse( work_base[ 1 ] ) + "," + float.Parse( work_base[ 2 ] )  + "," + rotX + "," + rotY);
						}

						// The list of offset points with normals and the raw, sorted peak list are
						// handed over separately.
						mBattleManager.SetListPoint(_arrayXpos);
						mBattleManager.SetListPointPeak(arrayPeaks);

						float[] asswork = new float[ 3 ];

						float maxX = float.MinValue;
						float maxY = float.MinValue;
						float minX = float.MaxValue;
						float minY = float.MaxValue;
						float margeY = 0.0f;
						float margeX = 0.0f;
						float radius = 0.0f;
						// Bounding box of the offset points. The circle centre is the box
						// midpoint, and the radius is the distance from the max corner to that
						// centre, which is half the diagonal. For example, x 0 to 200 and y -100
						// to 100 give centre (100,0) and radius about 141.4.
						for( int cNo = 0; cNo < _arrayXpos.Count; cNo++)
						{
							string[] workCalcXpos = _arrayXpos[cNo].ToString().Split(',');
							float valX = float.Parse( workCalcXpos[ 1 ] );
							float valY = float.Parse( workCalcXpos[ 2 ] );

							if( maxX < valX ) maxX = valX;
							if( minX > valX ) minX = valX;
							
							if( maxY < valY ) maxY = valY;
							if( minY > valY ) minY = valY;
						}

						margeX = maxX - minX;
						margeY = maxY - minY;

						//円

						asswork[1] = minX + margeX * 0.5f;
						asswork[2] = minY + margeY * 0.5f;

						Vector2 vMaxPos = new Vector2 (maxX, maxY);
						Vector2 center = new Vector2 (asswork [1], asswork [2]);
						radius = Vector2.Distance (vMaxPos, center);

						asswork[0] = radius;

						// Circle values are stored in the order radius, centre x, centre y.
						arrayCircle.Add (asswork [0]);
						arrayCircle.Add (asswork [1]);
						arrayCircle.Add (asswork [2]);

						mBattleManager.SetListCircle (arrayCircle);
					}
				}

				//初期タッチ
				if( node.Attributes["name"].InnerText.IndexOf( "Touch" ) != -1 )
				{
					// Indexed [x, y] rather than flat. Empty cells are -1, and other cells are
					// offset by the Touch tileset's firstgid, which must exist.
					int[,] mapData = new int[mTileMapWidth, mTileMapHeight];

					XmlNode data = node.SelectSingleNode("data");
					string[] parts = data.InnerText.Split(',');
					x = 0;
					y = 0;
					foreach (string part in parts)
					{
						if (int.Parse(part) > 0)
						{
							mapData[x, y] = (int.Parse(part) - tilesetMap["Touch"]);
						}
						else
						{
							mapData[x, y] = -1;
						}
						
						x++;
						if (x == mTileMapWidth)
						{
							x = 0;
							y++;
						}
					}

					mBattleManager.SetListStart(mapData);
				}
			}
				break;

			}
		}

		// In arena and tower modes all five duel positions start with x at float.MaxValue. Slots
		// that no formation cell fills keep that value.
		if( mBattleManager.GetArenaModeFlag() || mBattleManager.GetTowerModeFlag()  )
		{
			for( int cEnemy = 0; cEnemy < 5; cEnemy++ )
			{
				mBaseEnemyPos[ cEnemy ] = new Vector2( float.MaxValue, 0.0f );
			}
		}

		{
			// The formation has its own map root and width. Its rows wrap at eventMapWidth, while
			// positions still use the tile map's cell size.
			XmlNode event_root = xmlDocEvent.SelectSingleNode("map");

			int eventMapWidth;

			eventMapWidth = int.Parse(event_root.Attributes["width"].InnerText);

			foreach (XmlNode node in documentrootnodesEvent)
			{
				switch (node.Name)
				{
				case "tileset":
					formationMap.Add(node.Attributes["name"].InnerText, int.Parse(node.Attributes["firstgid"].InnerText));
					break;
				case "layer":
				{
					// Created once per formation layer. Despite the name, every enemy made from
					// this layer is added, together with its final table index.
					List<EnemyUnit> waveFirstEnemyUnitList = new List<EnemyUnit>();
					List<int> waveFirstEnemyImageIDList = new List<int>();

					//エネミー配置
					for( int cWave = 0; cWave < 20; cWave++ )
					{
						// Counts the enemies of this wave. It names the wrapper objects and is
						// reported with the wave number.
						int enemy_count = 0;
						string enemywaveName = "EnemyWave" + cWave;
						string layerName = node.Attributes["name"].InnerText;
						int waveNameIdx = layerName.IndexOf( enemywaveName );
						if( waveNameIdx != -1
						   && ( waveNameIdx + enemywaveName.Length >= layerName.Length
						       || char.IsDigit( layerName[ waveNameIdx + enemywaveName.Length ] ) == false ) )
						{
							XmlNode data = node.SelectSingleNode("data");
							string[] parts = data.InnerText.Split(',');
							x = 0;
							y = 0;

							foreach (string part in parts)
							{
								// Without an Enemy tileset the layer creates no enemies.
								if( formationMap.ContainsKey("Enemy") == false ) break;

								if (int.Parse(part).Equals(0) == false)
								{
									int cID = int.Parse(part) - formationMap["Enemy"];

									if( mBattleManager.GetArenaModeFlag() || mBattleManager.GetTowerModeFlag() ) 
									{
										// Only the raw local ids 0 to 4 record a duel base
										// position: the cell centre moved 1440 to the right. This
										// happens before any remapping below.
										if( cID < 5 )
										{
											float baseX = 0.0f;
											float baseY = 0.0f;
											MapToGamePos(x, y, out baseX, out baseY);
											baseY = baseY;
											baseX += 1440.0f;

											mBaseEnemyPos [ cID ] = new Vector2 ( baseX, baseY );
										}
									}
									// Ids past the enemy prefab table are remapped in arena and
									// tower modes, or logged and replaced by 0 in other modes.
									if (cID >= mBattleManager.mBattleRoot.mEnemyUnitObj.Length )
										{
										if( mBattleManager.GetArenaModeFlag() || mBattleManager.GetTowerModeFlag() )
										{
											//闘技場なので差分ライン突入
											bool argModeNotInside = false;
											// The id becomes the position where it appears in
											// mDuelEnemyIndex. For example, with {7,3,9} an id of
											// 3 becomes 1.
											for( int cIndex = 0; cIndex < mBattleManager.mBattleRoot.mDuelEnemyIndex.Length; cIndex++)
											{
												if( mBattleManager.mBattleRoot.mDuelEnemyIndex[ cIndex ] == cID )
												{
													cID = cIndex;
													argModeNotInside = true;
													break;
												}
											}

											//PvP用なので飛ばす
											if( argModeNotInside == false )
											{
												// continue skips the column advance at the end of
												// the loop, so it is done here to keep x and y in
												// step with the cells.
												x++;
												if (x == eventMapWidth)
												{
													x = 0;
													y++;
												}
												continue;
											}

										}
										else
										{
											Debug.Log("OverIndex Enemy" + cID );
											cID = 0;
										}
									}
									else
									{
										// Ids within the table are also remapped in arena and
										// tower modes. A cell whose id does not appear in
										// mDuelEnemyIndex creates no enemy.
										if( mBattleManager.GetArenaModeFlag() || mBattleManager.GetTowerModeFlag() )
										{
											//闘技場なので差分ライン突入
											bool argModeNotInside = false;
											for( int cIndex = 0; cIndex < mBattleManager.mBattleRoot.mDuelEnemyIndex.Length; cIndex++)
											{
												if( mBattleManager.mBattleRoot.mDuelEnemyIndex[ cIndex ] == cID )
												{
													cID = cIndex;
													argModeNotInside = true;
													break;
												}
											}
											
											//PvP用なので飛ばす
											if( argModeNotInside == false )
											{
												x++;
												if (x == eventMapWidth)
												{
													x = 0;
													y++;
												}
												continue;
											}
											
										}
									}

									waveFirstEnemyImageIDList.Add(cID);
									// From here on cID indexes every enemy table, so all of them
									// must be at least as long as the remapped id.
									var obj			= Instantiate( mBattleManager.mBattleRoot.mEnemyUnitObj[ cID ], new Vector3( 0.0f, 0.0f, 0.0f ), Quaternion.identity );
									AudioSource[] assb = obj.GetComponentsInChildren<AudioSource>( true );
									foreach( AudioSource sou in assb )
									{
										sou.volume = CommonAudio.GetSeVolume();
									}
									

									// Same wrapper pattern as for bosses: the component lives on a
									// new object and the prefab copy is its child.
									GameObject enemyobj = new GameObject ();
									obj.SetActive (true);
									enemyobj.name = "Enemy" + enemy_count.ToString ();
									enemyobj.AddComponent<EnemyUnit> ();
									obj.transform.parent = enemyobj.transform;
									enemyobj.SetActive (true);

									EnemyUnit enemyunit = enemyobj.transform.GetComponent<EnemyUnit> ();
									//Wave先頭キャラを作ってからセットしていく
									waveFirstEnemyUnitList.Add(enemyunit);

									//攻撃間隔と遠近との関係
									int margetimes = 1;
									if(  mBattleManager.mBattleRoot.mEnemyArmyParam[ cID ].paramAttackType == eATTACK_TYPE.eLONG_ATTACK  
									   && mBattleManager.mBattleRoot.mEnemyArmyParam[ cID ].paramAttackSpeed < 1.0f )
									{
										margetimes = 2;
										if(  mBattleManager.mBattleRoot.mEnemyArmyParam[ cID ].paramAttackSpeed < 0.4f )
										{
											//300以内は再長距離
											margetimes = 3;
										}
									}
									//DamageTypeと遠近との関係

									if( ((int)mBattleManager.mBattleRoot.mEnemyArmyParam[ cID ].paramDamageType >= (int)eDAMAGE_TYPE.e2_ATTACK_DAMAGE) 
									   &&((int)mBattleManager.mBattleRoot.mEnemyArmyParam[ cID ].paramDamageType <= (int)eDAMAGE_TYPE.e5_ATTACK_DAMAGE ) )
									{
										// Multiplies by the damage type's underlying integer
										// value. The range from range to line damage adds 2
										// instead.
										margetimes *= (int)mBattleManager.mBattleRoot.mEnemyArmyParam[ cID ].paramDamageType;
									}
									else if( ((int)mBattleManager.mBattleRoot.mEnemyArmyParam[ cID ].paramDamageType >= (int)eDAMAGE_TYPE.eRANGE_DAMAGE) 
											&&((int)mBattleManager.mBattleRoot.mEnemyArmyParam[ cID ].paramDamageType <= (int)eDAMAGE_TYPE.eLINE_DAMAGE ) )
									{
										margetimes += 2;
									}
									else if( ((int)mBattleManager.mBattleRoot.mEnemyArmyParam[ cID ].paramDamageType >= (int)eDAMAGE_TYPE.eCROSS_DAMAGE) 
									        &&((int)mBattleManager.mBattleRoot.mEnemyArmyParam[ cID ].paramDamageType <= (int)eDAMAGE_TYPE.eX_DAMAGE ) )
									{
										if( (int)mBattleManager.mBattleRoot.mEnemyArmyParam[ cID ].paramDamageType <= (int)eDAMAGE_TYPE.eTRIPPLE_DAMAGE )
										{
											// The cross-to-X range replaces the earlier value with
											// the type's distance from the start of its group plus
											// one, throwing away any speed-based factor.
											margetimes = (int)mBattleManager.mBattleRoot.mEnemyArmyParam[ cID ].paramDamageType - (int)eDAMAGE_TYPE.eCROSS_DAMAGE + 1;
										}
										else
										{
											margetimes = (int)mBattleManager.mBattleRoot.mEnemyArmyParam[ cID ].paramDamageType - (int)eDAMAGE_TYPE.eWIDE_LINE_DAMAGE + 1;
										}
									}
									else if( ((int)mBattleManager.mBattleRoot.mEnemyArmyParam[ cID ].paramDamageType >= (int)eDAMAGE_TYPE.eSIDE0_DAMAGE) 
									        &&((int)mBattleManager.mBattleRoot.mEnemyArmyParam[ cID ].paramDamageType <= (int)eDAMAGE_TYPE.eALL_DAMAGE ) )
									{
										// Side types multiply by their distance from eSIDE0 plus
										// one. For example, long range, speed 0.3 and eSIDE0 + 2
										// give 3 times 3, which is 9. Twin types double the value.
										int wkSideCnt = (int)mBattleManager.mBattleRoot.mEnemyArmyParam[ cID ].paramDamageType - (int)eDAMAGE_TYPE.eSIDE0_DAMAGE; //0オリジン
										wkSideCnt++;//初期方向の分
										margetimes = margetimes * wkSideCnt;
									}
									else if( mBattleManager.mBattleRoot.mEnemyArmyParam[ cID ].paramDamageType == eDAMAGE_TYPE.eTWIN_SHOT_DAMAGE 
										|| mBattleManager.mBattleRoot.mEnemyArmyParam[ cID ].paramDamageType == eDAMAGE_TYPE.eTWIN_MULTI_DAMAGE )
									{
										margetimes *= 2;
									}

									enemyunit.SetUnitFirstInit ( mBattleManager, false, false, margetimes );
									enemyunit.SetChildrenObject ( obj );

									enemyunit.SetArmyParam( mBattleManager.mBattleRoot.mEnemyArmyParam[ cID ] );
									enemyunit.SetUrAura();
									enemyunit.SetSpecialEnemyParam();

									enemyunit.SetSkillDamageRate( mBattleManager.mBattleRoot.mEnemySkillDamageRate[ cID ] );

									// Names are set only when the name array exists and has an
									// entry for this id.
									if( mBattleManager.mBattleRoot.mGvGEnemyName != null
									   && mBattleManager.mBattleRoot.mGvGEnemyName[ cID ] != null )
									{
										enemyunit.SetGvGEnemyUnitName( mBattleManager.mBattleRoot.mGvGEnemyName[ cID ], mBattleManager.mBattleRoot.mGvGEnemyUnitName[ cID ] );
									}

									// Revenge HP is set only outside the tutorial, outside GvG
									// mode, and when the quest category is not 999.
									if( Global.Get_TutorialPhase() == Global.TUTORIAL_STATE.NONE
									   && dataContainer.QuestInfo.category != 999
									   && mBattleManager.GetGvGModeFlag() == false )
									{
										enemyunit.SetRevengeHp( dataContainer.QuestInfo.questrank );
									}

									enemyunit.SetDropItemParam( mBattleManager.mBattleRoot.mEnemyDropItemParam[ cID ] );

									if( mBattleManager.mBattleRoot.mEnemyArmyParam[ cID ].paramBulletID > -1 )
									{
										enemyunit.SetBulletParam( mBattleManager.mBattleRoot.mEnemyBulletParam[ cID ], 
										                         enemyunit.GetArmyType(), enemyunit.GetElementType() );
										enemyunit.SetBulletExParam();
									}

									float x2 = 0.0f;
									float y2 = 0.0f;
									// MapToGamePos uses the tile map's cell size even though these
									// cells come from the formation.
									MapToGamePos(x, y, out x2, out y2);
									y2 = y2;

									enemyobj.transform.localPosition = new Vector3(x2, y2, 0.0f);
									// As with bosses, the current count is both the slot and the
									// ID. It is only incremented after SetExSkill has also
									// received it.
									mBattleManager.SetEnemyUnit( mBattleManager.GetEnemyCount(), enemyunit );

									enemyunit.SetID( mBattleManager.GetEnemyCount());

									enemyunit.SetUnitExAura();

									if( mBattleManager.mBattleRoot.mEnemyArmyParam[ cID ].paramElementAtkID > -1 )
									{
										enemyunit.SetElementEnemyAtk( cID );
									}

									enemyunit.SetWaveNo( cWave );

									enemyunit.WaveInit(0);

									enemyunit.ForceCalcInitPos();

									enemyunit.SetSkillPoint( cID );

									// Wave 0 units are moved 1440 to the right after
									// ForceCalcInitPos has run, keeping their z.
									if( cWave == 0 )
									{
										//闘技場の台座で１０p飛ばすと横にまっすぐ飛んじゃう
										x2 += 1440.0f;
										float posz = enemyobj.transform.localPosition.z;
										enemyobj.transform.localPosition = new Vector3(x2, y2, posz);
									}

									//ジュエル
									if( mBattleManager.mBattleRoot.mEnemyArmyParam[ cID ].paramID == GVGInfo.ENEMY_JUEL )
									{
										enemyobj.transform.localPosition = new Vector3(GVGInfo.ENEMY_JUEL_PSO_X, GVGInfo.ENEMY_JUEL_PSO_Y, enemyobj.transform.localPosition.z);
									}

									enemyunit.SetExSkill( mBattleManager.mBattleRoot.mEnemyArmyParam[ cID ].auto_skills
									                     , mBattleManager.mBattleRoot.mEnemyArmyParam[ cID ].auto_skills_effect
									                     , mBattleManager.mBattleRoot.mEnemyArmyParam[ cID ].auto_skills_army
									                     , mBattleManager.mBattleRoot.mEnemyArmyParam[ cID ].auto_skills_element
									                     , mBattleManager.mBattleRoot.mEnemyArmyParam[ cID ].auto_skills_effect_param1
									                     , mBattleManager.mBattleRoot.mEnemyArmyParam[ cID ].auto_skills_effect_param2
									                     , mBattleManager.mBattleRoot.mEnemyArmyParam[ cID ].auto_skills_effect_param3
									                     , mBattleManager.mBattleRoot.mEnemyArmyParam[ cID ].auto_skills_effect_param4
									                     , mBattleManager.mBattleRoot.mEnemyArmyParam[ cID ].auto_skills_effect_param5
									                     , mBattleManager.mBattleRoot.mEnemyArmyParam[ cID ].auto_skills_effect_param6
									                     , mBattleManager.mBattleRoot.mEnemyArmyParam[ cID ].auto_skills_effect_param7
									                     , mBattleManager.mBattleRoot.mEnemyArmyParam[ cID ].auto_skills_effect_param8
									                     , mBattleManager.mBattleRoot.mEnemyArmyParam[ cID ].auto_skills_effect_param9
									                     , mBattleManager.mBattleRoot.mEnemyArmyParam[ cID ].auto_skills_effect_param10
									                     , mBattleManager.GetEnemyCount() );

									enemyunit.IncomingIconInit();

									mBattleManager.AddEnemyCount();

									enemy_count++;
								}
								x++;
								if (x == eventMapWidth)
								{
									x = 0;
									y++;
								}
							}

							// Waves are tracked by their wave number, and a layer matches only the
							// wave whose number is not followed by a further digit, so EnemyWave10
							// does not also match EnemyWave1.
							mBattleManager.SetNextWaveEnemy( cWave, enemy_count );

							mBattleManager.AddWaveCount();
						}
					}

					// For each unit collected from this layer, SetStartExSkill is called once for
					// every index cW below both the table length and the number of collected ids,
					// using the auto-skill data of the cW-th collected enemy. For example, three
					// enemies and ten table entries give three calls per unit, with cW 0, 1 and 2.
					for( int cW = 0; cW < mBattleManager.mBattleRoot.mEnemyArmyParam.Length; cW++)
					{
						for( int cN = 0; cN < waveFirstEnemyUnitList.Count; cN++)
						{
							if( waveFirstEnemyImageIDList.Count <= cW )continue;
							waveFirstEnemyUnitList[ cN ].SetStartExSkill( mBattleManager.mBattleRoot.mEnemyArmyParam[ waveFirstEnemyImageIDList[ cW ] ].auto_skills
							                                             , mBattleManager.mBattleRoot.mEnemyArmyParam[ waveFirstEnemyImageIDList[ cW ] ].auto_skills_effect
							                                             , mBattleManager.mBattleRoot.mEnemyArmyParam[ waveFirstEnemyImageIDList[ cW ] ].auto_skills_army
							                                             , mBattleManager.mBattleRoot.mEnemyArmyParam[ waveFirstEnemyImageIDList[ cW ] ].auto_skills_element
							                                             , mBattleManager.mBattleRoot.mEnemyArmyParam[ waveFirstEnemyImageIDList[ cW ] ].auto_skills_effect_param1
							                                             , mBattleManager.mBattleRoot.mEnemyArmyParam[ waveFirstEnemyImageIDList[ cW ] ].auto_skills_effect_param2
							                                             , mBattleManager.mBattleRoot.mEnemyArmyParam[ waveFirstEnemyImageIDList[ cW ] ].auto_skills_effect_param3
							                                             , mBattleManager.mBattleRoot.mEnemyArmyParam[ waveFirstEnemyImageIDList[ cW ] ].auto_skills_effect_param4
							                                             , mBattleManager.mBattleRoot.mEnemyArmyParam[ waveFirstEnemyImageIDList[ cW ] ].auto_skills_effect_param5
							                                             , mBattleManager.mBattleRoot.mEnemyArmyParam[ waveFirstEnemyImageIDList[ cW ] ].auto_skills_effect_param6
							                                             , mBattleManager.mBattleRoot.mEnemyArmyParam[ waveFirstEnemyImageIDList[ cW ] ].auto_skills_effect_param7
							                                             , mBattleManager.mBattleRoot.mEnemyArmyParam[ waveFirstEnemyImageIDList[ cW ] ].auto_skills_effect_param8
							                                             , mBattleManager.mBattleRoot.mEnemyArmyParam[ waveFirstEnemyImageIDList[ cW ] ].auto_skills_effect_param9
							                                             , mBattleManager.mBattleRoot.mEnemyArmyParam[ waveFirstEnemyImageIDList[ cW ] ].auto_skills_effect_param10
							                                             , cW );
						}
					}

					}
				break;
				}
			}
		}

		// Runs only after every formation layer has registered its waves.
		mBattleManager.CalcWaveMaxEnemy();

		//ドロップ情報の生成
		//Bossを先に割り当て後の残りを通常敵に
		Debug.Log("===========================================");
		Debug.Log("Drop");
		Debug.Log(dataContainer.QuestItemList.Length);
		Debug.Log(dataContainer.QuestBadgeList.Length);
		Debug.Log("===========================================");

		//イベント　帰還のすだまインデックス
		if( mBattleManager.mBattleRoot.mGetEventFlag == true )
		{
			// With the event flag set, the last enemy created gets the event item. If there are no
			// enemies, the last boss gets it. If neither exists, no unit does.
			bool flag = false;

			//最後に生成された敵に付加依代を設定
			if( mBattleManager.GetEnemyCount() > 0 )
			{
				mBattleManager.GetEnemyUnit( mBattleManager.GetEnemyCount() - 1 ).SetEventItemFlag( true );
				flag = true;
			}

			//ユニット未生成なボスに付加依代を設定
			if( flag == false )
			{
				if( mBattleManager.GetBossCount() > 0 )
				{
					mBattleManager.GetBossUnit( mBattleManager.GetBossCount() - 1 ).SetEventItemFlag( true );
					flag = true;
				}
			}

		}


		//プレイヤーが剣欲しいときのだけオーヴカット
		//プレイヤードロップオーブのフラグ
		bool isOrb = false;
		bool[] isPlayerDropArray = new bool[6];
		//モンスターのオーヴフラグ
		bool[] isMobDropArray = new bool[6];

		//プレイヤードロップオーブのフラグ合成
		for( int cElementP = 0; cElementP < dataContainer.QuestItemList.Length; cElementP++)
		{
			// Item element types and badge ids fill the same six-entry array. Values of 6 or more
			// are ignored.
			if (dataContainer.QuestItemList[cElementP].elementType < 6)
			{
				isPlayerDropArray[dataContainer.QuestItemList[cElementP].elementType] = true;
			}
		}
		
		for( int cElementPB = 0; cElementPB < dataContainer.QuestBadgeList.Length; cElementPB++)
		{
			if (dataContainer.QuestBadgeList[cElementPB].badge_id < 6)
			{
				isPlayerDropArray[dataContainer.QuestBadgeList[cElementPB].badge_id] = true;
			}
		}

		//モンスターのオーヴフラグ色々
		for( int cEUnit = 0; cEUnit < mBattleManager.GetEnemyCount(); cEUnit++)
		{
			if( (int)mBattleManager.GetEnemyUnit (cEUnit).GetElementType() < 6 )
			{
				isMobDropArray[(int)mBattleManager.GetEnemyUnit (cEUnit).GetElementType()] = true;
			}
		}
		
		for( int cBUnit = 0; cBUnit < mBattleManager.GetBossCount(); cBUnit++)
		{
			if( (int)mBattleManager.GetBossUnit (cBUnit).GetElementType() < 6 )
			{
				isMobDropArray[(int)mBattleManager.GetBossUnit (cBUnit).GetElementType()] = true;
			}
		}

		//オーヴへっと
		for( int cElm = 0; cElm < 6; cElm++)
		{
			// For example, an item of element 2 while all units are element 0 or 1 sets isOrb.
			if( isPlayerDropArray[cElm] == true && isMobDropArray[cElm] == false )
			{
				isOrb = true;
				break;
			}
		}

		// Each quest item goes to at most one unit, which stores the item's index qi. Bosses are
		// tried first, in slot order.
		for (int qi = 0; qi < dataContainer.QuestItemList.Length; qi++)
		{
			bool w_fg = false;

			for (int cBoss = 0; cBoss < mBattleManager.GetBossCount(); cBoss++)
			{
				// A boss qualifies only if it has no item yet and its element matches, or isOrb is
				// set. Random.Range(0, 10) returns 0 to 9, so the check below passes half the
				// time, and a failed roll moves on to the next boss.
				if (mBattleManager.GetBossUnit(cBoss).GetDropItemID() == -1)
				{
					if ((int)mBattleManager.GetBossUnit(cBoss).GetElementType() == dataContainer.QuestItemList[qi].elementType || isOrb == true)
					{
						//ボスのドロップは確率0.5
						if (UnityEngine.Random.Range(0, 10) < 5)
						{
							// Rarity is lowered by 2 and clamped at 0. For example, 4 becomes 2
							// and 1 becomes 0.
							int drop_rarity = dataContainer.QuestItemList[qi].rarity - 2;
							if (drop_rarity < 0) { drop_rarity = 0; }
							mBattleManager.GetBossUnit(cBoss).SetDropItemID(qi);
							mBattleManager.GetBossUnit(cBoss).SetDropItemRarity(drop_rarity);
							w_fg = true;
							break;
						}
					}
				}
			}

			// If no boss took the item, enemies are scanned once in a circle from a random start.
			// For example, with 5 enemies and a start of 3 the order is 3, 4, 0, 1, 2. The first
			// free, matching enemy takes the item. With no enemies the loop does not run and the
			// item is left unassigned.
			if( w_fg == false )
			{
				//ボスが定義されていない場合もあるので
				int rnd = UnityEngine.Random.Range(0, mBattleManager.GetEnemyCount());
				for (int cEnemy = 0; cEnemy < mBattleManager.GetEnemyCount(); cEnemy++)
				{
					if (mBattleManager.GetEnemyUnit(rnd).GetDropItemID() == -1)
					{
						if ((int)mBattleManager.GetEnemyUnit(rnd).GetElementType() == dataContainer.QuestItemList[qi].elementType || isOrb == true)
						{
							int drop_rarity = dataContainer.QuestItemList[qi].rarity - 2;
							if (drop_rarity < 0) { drop_rarity = 0; }
							mBattleManager.GetEnemyUnit(rnd).SetDropItemID(qi);
							mBattleManager.GetEnemyUnit(rnd).SetDropItemRarity(drop_rarity);
							w_fg = true;
							break;
						}
					}
					rnd++;
					rnd %= mBattleManager.GetEnemyCount();
				}
			}
		}

		//BADGE　ボスのみ処理分ける件
		for (int qi = 0; qi < dataContainer.QuestBadgeList.Length; qi++)
		{
			bool w_fg = false;

			for (int cBoss = 0; cBoss < mBattleManager.GetBossCount(); cBoss++)
			{
				if (mBattleManager.GetBossUnit(cBoss).GetDropBadgeID() == -1)
				{
					if ((int)mBattleManager.GetBossUnit(cBoss).GetElementType() == dataContainer.QuestBadgeList[qi].badge_id || isOrb == true)
					{
						//ボスのドロップは確率0.5
						if (UnityEngine.Random.Range(0, 10) < 5)
						{
							int drop_rarity = dataContainer.QuestBadgeList[qi].rarity - 2;
							if (drop_rarity < 0) { drop_rarity = 0; }
							mBattleManager.GetBossUnit(cBoss).SetDropBadgeID(qi);
							mBattleManager.GetBossUnit(cBoss).SetDropBadgeRarity(drop_rarity);
							w_fg = true;
							break;
						}
					}
				}
			}

			if( w_fg == false )
			{
				//ボスが定義されていない場合もあるので
				int rnd = UnityEngine.Random.Range(0, mBattleManager.GetEnemyCount());
				for (int cEnemy = 0; cEnemy < mBattleManager.GetEnemyCount(); cEnemy++)
				{
					if (mBattleManager.GetEnemyUnit(rnd).GetDropBadgeID() == -1)
					{
						if ((int)mBattleManager.GetEnemyUnit(rnd).GetElementType() == dataContainer.QuestBadgeList[qi].badge_id || isOrb == true)
						{
							int drop_rarity = dataContainer.QuestBadgeList[qi].rarity - 2;
							if (drop_rarity < 0) { drop_rarity = 0; }
							mBattleManager.GetEnemyUnit(rnd).SetDropBadgeID(qi);
							mBattleManager.GetEnemyUnit(rnd).SetDropBadgeRarity(drop_rarity);
							w_fg = true;
							break;
						}
					}
					rnd++;
					rnd %= mBattleManager.GetEnemyCount();
				}
			}
		}

		// In subjugation mode, enemies whose image id is below 0 become raid units with a warning
		// and raid attack parameters. If there are none, every boss gets the raid flag instead.
		if(mBattleManager.GetSubjugationFlag())
		{
			bool flag = false;
			
			for (int waveEnemy = 0; waveEnemy < mBattleManager.GetEnemyCount(); waveEnemy++)
			{
				if(mBattleManager.GetEnemyUnit (waveEnemy).GetImageID() < 0)
				{					
					mBattleManager.GetEnemyUnit (waveEnemy).SetRaidFlag(true);
					mBattleManager.GetEnemyUnit (waveEnemy).WarningSet ();
					mBattleManager.GetEnemyUnit (waveEnemy).SetRaidAtkParam ();
					flag = true;
				}
			}

			if(flag == false)
			{
				for (int bossEnemy = 0; bossEnemy < mBattleManager.GetBossCount(); bossEnemy++)
				{
					mBattleManager.GetBossUnit(bossEnemy).SetRaidFlag(true);				
				}
			}
		}

		// The scroll map starts only now, after every unit and list has been created.
		mBaseScrollMap.enabled = true;

		mBattleManager.SetMapCreatedFlag(true);
		// Normal battles use SetStartOrder. Arena takes precedence over tower when both flags are
		// set.
		if (mBattleManager.GetArenaModeFlag() == false && mBattleManager.GetTowerModeFlag() == false)
		{
			mBattleManager.SetStartOrder();
		}


		if(mBattleManager.GetArenaModeFlag() == true)
		{
			mBattleManager.SetDuelStartOrder();
		}
		else if( mBattleManager.GetTowerModeFlag() == true )
		{
			mBattleManager.SetTowerStartOrder();
		}
	}

	/// <summary>
	/// Returns the centre of cell (map_x, map_y). x grows to the right and y falls by one tile
	/// height per row, starting from 320. For example, 64-unit tiles at column 2, row 1 give (160,
	/// 224), and row -1 gives y 352.
	/// </summary>
	private void MapToGamePos(int map_x, int map_y, out float game_x, out float game_y)
	{
		game_x = map_x * mTileTipWidth;
		game_y = -map_y * mTileTipHeight;
		game_y += 320;

		game_x += mTileTipWidth * 0.5f;
		game_y -= mTileTipHeight * 0.5f;

	}

	/// <summary>
	/// Filled only in arena and tower modes. GetDuelEnemyPos takes an index from 0 to 4 and throws
	/// outside that range.
	/// </summary>
	private Vector2[] mBaseEnemyPos = new Vector2[5];

	public Vector2 GetDuelEnemyPos( int nIndex )
	{
		return mBaseEnemyPos[ nIndex ];
	}

	/// <summary>
	/// Orders "id,..." strings by the integer before the first comma, in ascending order.
	/// Non-string items throw InvalidCastException and a non-numeric id throws FormatException.
	/// ArrayList.Sort is not stable, so entries with equal ids may come out in any order.
	/// </summary>
	public class CompareValClass : IComparer
	{
		public int Compare(object x, object y)
		{
			string xWk = (string)x;
			string yWk = (string)y;
			
			string[] xstr = xWk.Split(',');
			string[] ystr = yWk.Split(',');
			
			int xval = int.Parse(xstr[0]);
			int yval = int.Parse(ystr[0]);
			
			int ret = 0;
			if (xval > yval)
			{
				ret = 1;
			}
			else if (yval > xval)
			{
				ret = -1;
			}
			return ret;
		}
	}
}
