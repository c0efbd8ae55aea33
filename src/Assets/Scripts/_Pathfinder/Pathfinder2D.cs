/*
 * Finds a grid path with A* between two world positions. FindPath has PathMap build a Node grid,
 * then keeps three static structures in step: openList and closedList are arrays indexed by node
 * ID, and sortedOpenList is a binary min-heap of NodeSearch entries keyed on F. Each open Node's
 * sortedIndex records its slot in that heap. Each pass pops the lowest F, closes that node and
 * expands its eight or four neighbours, inserting or re-sorting them in the heap. When the end
 * node is popped, parent links are walked back into a point list, which is trimmed before
 * returning.
 */
using UnityEngine;
using Debug = UnityEngine.Debug;
using System;
using System.Collections.Generic;

public static class Pathfinder2D {
	
	/// <summary>
	/// Negative values count as zero in GetHeuristics, and each unit adds 10 to the per-cell
	/// estimate.
	/// </summary>
	public static int HeuristicAggression;	//this is an integer rather than a clamp because I want the method to be a little future proof, don't want to limit it's usefulness.
	/// <summary>
	/// Indexed [x, y], so GetLength(0) bounds x and GetLength(1) bounds y in the neighbour checks.
	/// </summary>
	public static Node[,] Map;
	
	static Node[] openList;
	static Node[] closedList;
	static Node startNode;
	static Node endNode;
	static Node currentNode;
	static List<NodeSearch> sortedOpenList;

	static void SetListsSize(int size) {
		openList = new Node[size];
		closedList = new Node[size];
	}

	public static List<Vector2> FindPath(Vector3 startPos, Vector3 endPos, float step) {
        List<Vector2> result = new List<Vector2>();
        sortedOpenList = new List<NodeSearch>();
		bool smooth = true;
		Vector3 absStart = startPos;
        PathMap map = new PathMap();
        // A null map means no search is possible, and FindPath returns null.
        Map = map.Build(startPos, endPos, step);
		if (Map == null) {
			return null;
		}
		startNode = map.startNode;
		endNode = map.endNode;

        // The arrays are indexed directly by node ID, so IDs must fall in 0 to width*height-1.
        SetListsSize(map.width * map.height);
		
		if (startNode != null && endNode != null) {
			Array.Clear(openList, 0, openList.Length);
			Array.Clear(closedList, 0, openList.Length);
			
			if (sortedOpenList.Count > 0)
				sortedOpenList.Clear();
			
			//calculate
			openList[startNode.ID] = startNode;
			BHInsertNode(new NodeSearch(startNode.ID, startNode.F));
			// Becomes true when the end node is popped, which ends the loop.
			bool searching = false;
			while (!searching) {
				//check if openList is empty
				//no solution
				if (sortedOpenList.Count == 0) {

                    // An empty heap before the end node is reached means the end is unreachable.
                    return null;
				}
				//get lowest next node by using BH
				int currentID = BHGetLowest();
				//make this the currentNode
				currentNode = openList[currentID];
				//add this to the closed list
				closedList[currentNode.ID] = currentNode;
				//remove it from the openlist
				openList[currentID] = null;
				
				//if it is the endNode, calculate
				if (currentNode.ID == endNode.ID) {
					searching = true;
				}else {
					// MoveDiagonal picks eight-way or four-way expansion.
					if (MoveDiagonal) {
						NeighbourCheck();
					}else {
						NonDiagonalNeighborCheck();
					}
				}
			}
			
			// Walks back from the end node. The node with no parent ends the walk and is not
			// added, and absStart is appended in its place, which gives the exact start position
			// rather than a cell point.
			while (currentNode.parent != null) {
				// The Vector3 is converted to Vector2 on Add, so zCoord is dropped.
				result.Add(new Vector3(currentNode.xCoord, currentNode.yCoord, currentNode.zCoord));
				currentNode = currentNode.parent;
			}
			result.Add(absStart);
			// Reversed so the list runs from the start position to the end.
			result.Reverse();

			if (result.Count >2 && smooth) {
                // Drops the second-last point when the last point is nearer the third-last point
                // than the third-last point is to the second-last. Example: third-last (0,0),
                // second-last (1,0), last (0.5,0.5) gives 0.71 < 1, so (1,0) is removed.
                if (Vector3.Distance(result[result.Count - 1], result[result.Count - 3]) < Vector3.Distance(result[result.Count - 3], result[result.Count - 2])) {
                    result.RemoveAt(result.Count - 2);
				}
                if (Vector3.Distance(result[1], startPos) < Vector3.Distance(result[0], result[1])) {
                    result.RemoveAt(0);
				}
			}

            // A result of exactly two points, such as the start position plus one cell, returns
            // null instead of a list.
            if (result.Count == 2)
                return null;
            return result;
		}


        // Reached when PathMap gave no start node or no end node.
        return null;
	}


    /// <summary>
    /// Expands all eight neighbours of currentNode. A newly reached neighbour gets a copy of its
    /// Map node with currentNode as parent, so Map itself is left unchanged. An already open
    /// neighbour is re-parented only when reaching it through currentNode gives a smaller G.
    /// </summary>
    static void NeighbourCheck() {
        //go through the nighbours above, left, right, below
        int cX = currentNode.x;
        int cY = currentNode.y;

        for (int y = cY - 1; y < cY + 2; y++) {
            for (int x = cX - 1; x < cX + 2; x++) {
                if (y > -1 && y < Map.GetLength(1) && x > -1 && x < Map.GetLength(0)) {
                    if (y == cY && x == cX)
                        continue;

                    // Closed nodes are final, and unwalkable cells are never entered.
                    if (Map[x, y].walkable && !OnClosedList(Map[x, y].ID)) {
                        if (!OnOpenList(Map[x, y].ID)) {
                            Node newNode = new Node(Map[x, y].x, Map[x, y].y, Map[x, y].yCoord, Map[x, y].ID, Map[x, y].xCoord, Map[x, y].zCoord, Map[x, y].walkable, currentNode);
                            newNode.H = GetHeuristics(Map[x, y].x, Map[x, y].y);
                            // Adds 10 for a straight step or 14 for a diagonal step to the
                            // parent's G.
                            newNode.G = GetMovementCost(cX, cY, x, y) + currentNode.G;
                            newNode.F = newNode.H + newNode.G;
                            openList[newNode.ID] = newNode;
                            BHInsertNode(new NodeSearch(newNode.ID, newNode.F));

                        } else {
                            Node nodeToUpdate = GetNodeFromOpenList(Map[x, y].ID);
                            // openList holds the same object as nodeToUpdate, so this compares
                            // against its current G.
                            if (currentNode.G + GetMovementCost(cX, cY, x, y) < openList[Map[x, y].ID].G) {
                                nodeToUpdate.parent = currentNode;
                                nodeToUpdate.G = currentNode.G + GetMovementCost(cX, cY, x, y);
                                nodeToUpdate.F = nodeToUpdate.G + nodeToUpdate.H;
                                // F only goes down here, so BHSortNode needs to sift up only.
                                BHSortNode(nodeToUpdate.ID, nodeToUpdate.F);
                            }
                        }

                    }
                }
            }
        }
    }

	/// <summary>
	/// Works like NeighbourCheck but is limited to the four orthogonal neighbours.
	/// </summary>
	static void NonDiagonalNeighborCheck(){
		//go through the nighbours above, left, right, below
		int cX = currentNode.x;
		int cY = currentNode.y;
		
		for (int y= cY -1; y<cY+2; y++) {
			for (int x= cX -1; x<cX+2; x++) {
				if (y >-1 && y<Map.GetLength(1) && x>-1 && x < Map.GetLength(0)) {
					if (y==cY && x==cX)
						continue;
					
					// A cost of 14 means both x and y changed, which is a diagonal step.
					if (GetMovementCost(cX, cY, x, y) >= 14) // Diagonal
						continue;
					
					if (Map[x,y].walkable && !OnClosedList(Map[x,y].ID)) {
						if(!OnOpenList(Map[x,y].ID)){
							Node newNode = new Node(Map[x,y].x,Map[x,y].y, Map[x,y].yCoord, Map[x,y].ID,Map[x,y].xCoord, Map[x,y].zCoord, Map[x,y].walkable, currentNode);
							newNode.H = GetHeuristics(Map[x,y].x,Map[x,y].y);
							newNode.G = GetMovementCost(cX,cY,x,y) +  currentNode.G;
							newNode.F = newNode.H + newNode.G;
							openList[newNode.ID]= newNode;
							BHInsertNode(new NodeSearch( newNode.ID, newNode.F));
							
						}else {
							Node nodeToUpdate = GetNodeFromOpenList(Map[x,y].ID);
							if (currentNode.G + GetMovementCost(cX,cY,x,y)< openList[Map[x,y].ID].G) {
								nodeToUpdate.parent = currentNode;
								nodeToUpdate.G = currentNode.G + GetMovementCost(cX,cY,x,y);
								nodeToUpdate.F = nodeToUpdate.G + nodeToUpdate.H;
								BHSortNode(nodeToUpdate.ID,nodeToUpdate.F);
							}
						}
						
					}
				}
			}
		}
	}

	static bool OnOpenList(int id) {
		return openList[id] != null ? true : false;
	}
	
	static bool OnClosedList(int id) {
		return closedList[id] != null ? true : false;
	}
	
	static int GetHeuristics(int x, int y) {
		// Manhattan distance to endNode in cells, times 10 + 10 * aggression. Example: 3 columns
		// and 2 rows away gives 30 + 20 = 50 at aggression 0, and 100 at aggression 1.
		int hAggression = HeuristicAggression < 0 ? 0 : HeuristicAggression;
		return (int)(Mathf.Abs(x-endNode.x) * (10 + 10 * hAggression)) + (int)(Mathf.Abs(y-endNode.y)* (10 + 10 * hAggression));
	}

    /// <summary>
    /// Gives the same estimate between any two nodes instead of against endNode.
    /// </summary>
    static int GetHeuristics(Node a, Node b) {
        int hAggression = HeuristicAggression < 0 ? 0 : HeuristicAggression;
        return (int)(Mathf.Abs(a.x - b.x) * (10 + 10 * hAggression)) + (int)(Mathf.Abs(a.y - b.y) * (10 + 10 * hAggression));
    }
	
	/// <summary>
	/// Returns 14 when both coordinates change, about 10 times the square root of 2, and 10
	/// otherwise. For example, (2,3) to (3,4) costs 14 and (2,3) to (2,4) costs 10.
	/// </summary>
	static int GetMovementCost(int x, int y, int j, int i) {
		return x != j && y != i ? 14 : 10;
	}
	
	static Node GetNodeFromOpenList(int id) {
		return openList[id] != null ? openList[id] : null;
	}

    /// <summary>
    /// Appends the entry and sifts it up while its F is below its parent's, updating the
    /// sortedIndex of both moved nodes on every swap. The node must already be in openList, because
    /// its sortedIndex is written through that array.
    /// </summary>
    static void BHInsertNode(NodeSearch ns) {
        if (sortedOpenList.Count == 0) {
            sortedOpenList.Add(ns);
            openList[ns.ID].sortedIndex =0;
            return;
        }
        sortedOpenList.Add(ns);
        bool flag = true;
        int insertP = sortedOpenList.Count - 1;
        openList[ns.ID].sortedIndex = insertP;
        while (flag) {
            // The parent of slot i is (i - 1) / 2 with integer division, so slot 5 goes to 2 and
            // slot 2 goes to 0.
            int parentP = Mathf.FloorToInt((insertP - 1) / 2);
            if (insertP == 0) {
                flag = false;
                openList[sortedOpenList[insertP].ID].sortedIndex = 0;
                continue;
            }
            // The strict less-than leaves equal F values in place, which ends the sift.
            if (sortedOpenList[insertP].F < sortedOpenList[parentP].F) {
                NodeSearch temp = sortedOpenList[parentP];
                sortedOpenList[parentP] = sortedOpenList[insertP];
                sortedOpenList[insertP] = temp;
                openList[sortedOpenList[insertP].ID].sortedIndex = insertP;
                openList[sortedOpenList[parentP].ID].sortedIndex = parentP;
                insertP = parentP;
            } else {
                flag = false;
            }
        }
    }

    /// <summary>
    /// Decrease-key: overwrites F in the entry at the node's recorded slot, then sifts up as
    /// BHInsertNode does. This holds only for a smaller F, which is the only case where it is
    /// called here.
    /// </summary>
    static void BHSortNode(int id, int F) {
        bool flag = true;
        int ownP = openList[id].sortedIndex;
        sortedOpenList[ownP].F = F;
        while (flag) {
            int parentP = Mathf.FloorToInt((ownP - 1) / 2);
            if (ownP == 0) {
                flag = false;
                openList[sortedOpenList[ownP].ID].sortedIndex = 0;
                continue;
            }
            if (sortedOpenList[ownP].F < sortedOpenList[parentP].F) {
                NodeSearch temp = sortedOpenList[parentP];
                sortedOpenList[parentP] = sortedOpenList[ownP];
                sortedOpenList[ownP] = temp;
                openList[sortedOpenList[ownP].ID].sortedIndex = ownP;
                openList[sortedOpenList[parentP].ID].sortedIndex = parentP;
                ownP = parentP;
            } else {
                flag = false;
            }
        }
    }

    /// <summary>
    /// Removes and returns the ID with the lowest F by moving the last entry to the root and
    /// sifting it down against the smaller child. Returns -1 on an empty heap, which FindPath
    /// avoids by checking Count first.
    /// </summary>
    static int BHGetLowest() { //O(log n)
        if (sortedOpenList.Count == 1) {
            int curid = sortedOpenList[0].ID;
            sortedOpenList.RemoveAt(0);
            return curid;
        } else if (sortedOpenList.Count > 1) {
            int curid = sortedOpenList[0].ID;
            sortedOpenList[0] = sortedOpenList[sortedOpenList.Count - 1];
            sortedOpenList.RemoveAt(sortedOpenList.Count - 1);
            openList[sortedOpenList[0].ID].sortedIndex = 0;
            int ownP = 0;
            bool flag = true;

            //while children are smaller than parents
            while (flag) {
                // The children of slot i sit at 2i+1 and 2i+2, so slot 1 has children 3 and 4.
                int childLP = ownP * 2 + 1;
                int childRP = ownP * 2 + 2;
                int swapP = -1;

                if (childLP < sortedOpenList.Count) {
                    swapP = childLP;
                } else {
                    // No left child means this slot is a leaf, so the heap order holds.
                    break;
                }
                if (childRP < sortedOpenList.Count && sortedOpenList[childRP].F < sortedOpenList[childLP].F)
                    swapP = childRP;
                if (sortedOpenList[ownP].F > sortedOpenList[swapP].F) {
                    NodeSearch temp = sortedOpenList[ownP];
                    sortedOpenList[ownP] = sortedOpenList[swapP];
                    sortedOpenList[swapP] = temp;
                    openList[sortedOpenList[ownP].ID].sortedIndex = ownP;
                    openList[sortedOpenList[swapP].ID].sortedIndex = swapP;
                    ownP = swapP;
                } else {
                    break;
                }
            }
            return curid;
        }

        return -1;
    }
	
	/**Test functions**/
	public static void DrawCell(float x,float y, float size, bool isWal){
		
		// Draws an X of two diagonal lines through the point, green for walkable and red
		// otherwise. By default each Debug.DrawLine line lasts one frame.
		Debug.DrawLine(new Vector3 (x-size, y+size,0f), new Vector3 (x+size, y-size,0),(isWal)? Color.green:Color.red);
		Debug.DrawLine(new Vector3 (x-size, y-size,0f), new Vector3 (x+size, y+size,0),(isWal)? Color.green:Color.red);
		
	}
	public static void DrawMap(){
		if (Map != null) {
			// Draws each node at its xCoord and yCoord and ignores zCoord.
			foreach (Node node in Map) {
				DrawCell(node.xCoord,node.yCoord,0.1f,node.walkable);
			}
		}
	}

	/// <summary>
	/// Read by FindPath on every expansion, and false limits the search to four directions.
	/// </summary>
	public static bool MoveDiagonal = true;
}
