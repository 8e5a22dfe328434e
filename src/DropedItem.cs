/*
 * Shows a dropped material as a sprite. SetItem maps a positive item index to a sprite name, moves
 * the object to a fixed spot and loads that sprite from Resources under the Image/Material folder.
 * Awake must run before SetItem, because SetItem uses the Transform and SpriteRenderer that Awake
 * caches.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class DropedItem : MonoBehaviour {

	//component
	[HideInInspector] private Transform tm;
	[HideInInspector] private SpriteRenderer spr;

	// Use this for initialization
	void Awake() {
		tm = gameObject.GetComponent <Transform> ();
		spr = gameObject.GetComponent <SpriteRenderer> ();
	}

	public void SetItem(ObscuredInt idx) {
		// A zero or negative index returns at once and leaves the position and sprite as they
		// were.
		if (idx > 0) {
			ObscuredString address = "Image/Material/";
			ObscuredString spritename = string.Empty;

			// The indexes with cases are not contiguous: 1 to 9 and 18 to 41. An index such as 12
			// matches no case, so the name stays empty.
			switch (idx) {
			case 1:
				spritename = "material_leather";
				break;
			case 2:
				spritename = "material_bones";
				break;
			case 3:
				spritename = "material_tail";
				break;
			case 4:
				spritename = "material_crystal";
				break;
			case 5:
				spritename = "material_tear";
				break;
			case 6:
				spritename = "material_fire";
				break;
			case 7:
				spritename = "material_tooth";
				break;
			case 8:
				spritename = "material_leaf";
				break;
			case 9:
				spritename = "material_scales";
				break;
			case 18:
				spritename = "material_doll";
				break;
			case 19:
				spritename = "material_herb";
				break;		
			case 20:
				spritename = "material_marble";
				break;		
			case 21:
				spritename = "material_root";
				break;				
			case 22:
				spritename = "material_candy";
				break;
			case 23:
				spritename = "material_beard";
				break;				
			case 24:
				spritename = "material_fuel";
				break;
			case 25:
				spritename = "material_bone";
				break;
			case 26:
				spritename = "material_fignose";
				break;
			case 27:
				spritename = "material_turtle";
				break;				
			case 28:
				spritename = "material_hat";
				break;			
		
			case 29:
				spritename = "material_maple";
				break;				
			case 30:
				spritename = "material_bolt";
				break;			
			case 31:
				spritename = "material_sharktooth";
				break;			
			case 32:
				spritename = "material_hairball";
				break;				
			case 33:
				spritename = "material_fork";
				break;			
			case 34:
				spritename = "material_tap";
				break;						
			case 35:
				spritename = "material_bread";
				break;			
			case 36:
				spritename = "material_bullet";
				break;				
			case 37:
				spritename = "material_pome";
				break;								
			case 38:
				spritename = "material_ruby";
				break;				
			// Indexes 39 to 41 pick catalyst sprites rather than material sprites, but the folder
			// path stays the same.
			case 39:
				spritename = "catalyst_green";
				break;							
			case 40:
				spritename = "catalyst_blue";
				break;							
			case 41:
				spritename = "catalyst_red";
				break;
			
	
			}	

			// This sets the same world position every time, whatever the index.
			tm.position = new Vector3(1.7f, 1.8f, 0);
			// For index 3 the path becomes Image/Material/material_tail. If no Sprite is found at
			// that path, the as cast leaves the sprite null.
			address = (ObscuredString)StringManager.Instance.Concat(address, spritename);	
			spr.sprite = Resources.Load(address, typeof(Sprite)) as Sprite;

		}

	}
}
