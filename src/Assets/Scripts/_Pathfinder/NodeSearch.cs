/*
 * Heap entry for the pathfinder's open list, pairing a node ID with its integer cost F. CompareTo
 * and SortOnFvalue both order entries by F ascending, and neither compares Fv.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class NodeSearch : IComparable<NodeSearch> {
	private int id;
	public int F;
	public float Fv;

	public int ID { get {return id;} private set { id = value;} }
	public NodeSearch(int i , int f ) {
		id = i;
		F = f;
	}
	public NodeSearch(int i, float f) {
		id = i;
		Fv = f;
	}
	public int CompareTo(NodeSearch b){
		return F.CompareTo(b.F);
	}
}

public class SortOnFvalue : IComparer<NodeSearch> {
	public int Compare(NodeSearch a , NodeSearch b ){
		if (a.F > b.F) {
			return 1;
		}else if(a.F < b.F){
			return -1;
		}else{
			return 0;
		}
	}
}
