/*
 * Looks up places by ID; an ID with no place gives null.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PlaceManager : MonoBehaviour {
	[HideInInspector] public List<Place> places;

	public Place FindById(int id) {
		return places.FirstOrDefault(p => p.ID == id);
	}
}
