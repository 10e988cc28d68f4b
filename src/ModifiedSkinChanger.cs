/*
 * On Awake, picks a random body material and weapon material and gives a seven-slot material array
 * to the first child SkinnedMeshRenderer; slots 1 and 3 stay null.
 */
using UnityEngine;

public class ModifiedSkinChanger : MonoBehaviour {
	
	public Material[] body_mat;
	public float[] body_size;
    public Material[] out_arm_weapon_mat;
    public Material empty_mat;
	
	[SerializeField]
	private Transform weapon;
	
	void Awake () {
		change_skin ();
	}
	
	void FixedUpdate () {
	}
	
	public void change_skin () {
		int n0 = Random.Range (0, 8);		
		int n3 = Random.Range (0, 8);
		Material[] new_mat = new Material[7];
		
		// Rolls run 0 to 7; an out-of-range body roll clamps to the last body material, e.g. with
		// 5 materials a roll of 7 uses index 4.
		if(body_mat.Length <= n0){
			n0 = body_mat.Length-1;
		}
		Material out_arm_weapon;
		
		Material body = body_mat [n0];
		float size = body_size [n0];
		// Size is forced to 1, so local scale becomes the current world scale.
		size = 1f;
		transform.localScale = transform.lossyScale * size;
		
		// An out-of-range weapon roll uses empty_mat instead.
		if(out_arm_weapon_mat.Length <= n3){
			out_arm_weapon = empty_mat;
		}else{
			out_arm_weapon = out_arm_weapon_mat[n3];
		}
		/*	0 - shoulderplates
		*	1 - scarf
		*	2 - armplates
		*	3 - boots 
		*	4 - belt 
		*	5 - mag_right // Weapon + ammunition
		*	6 - body mat	
		*/ 
		
		new_mat [0] = body; // shoulder plates etc.
		new_mat [2] = body;// arms
		new_mat [4] = body; //belt
		new_mat [5] = out_arm_weapon; // weapon
		new_mat [6] = body; // face
		GetComponentInChildren<SkinnedMeshRenderer> ().materials = new_mat;
	}
}
