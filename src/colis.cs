/*
 * Finds the first box, sphere, capsule or mesh collider on this object and lets other code switch
 * it off or on. ReEnable switches it off for three seconds, then back on only if the
 * DistructableCover on the same object still has health.
 */
using UnityEngine;
using System.Collections;

public class colis : MonoBehaviour {

    
    private Collider maincollider;
    private DistructableCover dc;

	// Use this for initialization
	void Start () {

        dc = gameObject.GetComponent<DistructableCover>();

        // Checked in this order, so an object with several collider types uses the box one; if
        // none of the four exists, maincollider stays unset.
        if (gameObject.GetComponent<BoxCollider>() != null)
        {
            maincollider = gameObject.GetComponent<BoxCollider>();
        }

        else if (gameObject.GetComponent<SphereCollider>() != null)
        {
            maincollider = gameObject.GetComponent<SphereCollider>();
        }

        else if (gameObject.GetComponent<CapsuleCollider>() != null)
        {
            maincollider = gameObject.GetComponent<CapsuleCollider>();
        }

        else if (gameObject.GetComponent<MeshCollider>() != null)
        {
            maincollider = gameObject.GetComponent<MeshCollider>();
        }

        
    }

    public void RemoveCol()
    {
        maincollider.enabled = false;
    }

    public void MoveCol()
    {
        maincollider.enabled = false; 

    }

    public void ActivCol()
    {
        maincollider.enabled = true;
    }

    public void ReEnable()
    {
        // Started by name, so renaming ReEnableRoutine breaks this call without a compile error.
        StartCoroutine("ReEnableRoutine");
    }

    IEnumerator ReEnableRoutine()
    {
        RemoveCol();
        yield return new WaitForSeconds(3f);
        // Health is read after the wait, so cover destroyed during those three seconds keeps its
        // collider off.
        if (dc.Health > 0)
        {
            ActivCol();
        }
    }
}
