/*
 * Each LateUpdate, shifts every child against the followed transform's x movement, then recycles
 * three tiles held left to right in transforms, moving one that leaves an end past the opposite
 * end and rotating the list. Needs three Renderer-bearing entries.
 */
using UnityEngine;
using System.Collections.Generic;

namespace RenteNix
{
	public class MapParallax : MonoBehaviour
	{
		[Space(10)]
		public Transform followTransform;
		
		private float followLastX = 0f;
		
		[Space(10)]
		public List<Transform> transforms = new List<Transform>();
		
		[Space(10)]
		public float speedCoefficient = 0.5f;

		private float mapSize = 803f;

	    private void Start()
	    {
	        if(followTransform)
	        {
	            followLastX = followTransform.position.x;
	        }
	    }

	    public void Init(GameObject follow)
	    {
	        followTransform = follow.transform;
            followLastX = followTransform.position.x;
	    }

	    private void LateUpdate()
	    {
	        if(followTransform == null)
	        {
	            return;
	        }

	        var followSpeed = 0f;

	        if(Time.deltaTime > 0)
	        {
	            // Delta time cancels out: if x goes from 10 to 12 with coefficient 0.5, moving
	            // becomes -1 and the children shift +1 along their local x.
	            followSpeed = (followLastX - followTransform.position.x) / Time.deltaTime * speedCoefficient;
	            followLastX = followTransform.position.x;
	        }

	        var moving = followSpeed * Time.deltaTime;

	        foreach(Transform child in transform)
	        {
	            child.Translate(Vector3.left * moving);
	        }

	        // The leftmost tile, once fully past -50, jumps mapSize beyond the rightmost tile so
	        // the list order still matches screen order; the check below mirrors this for leftward
	        // scrolling.
	        if (transforms[0].GetComponent<Renderer>().bounds.max.x < -50f)
	        {
	            var t = transforms[0];
	            var pos = t.position;
	            pos.x = transforms[2].position.x + mapSize;
	            t.position = pos;

	            transforms[0] = transforms[1];
	            transforms[1] = transforms[2];
	            transforms[2] = t;

	        }

	        if (transforms[2].GetComponent<Renderer>().bounds.min.x > 1074f)
	        {
	            var t = transforms[2];
	            var pos = t.position;
	            pos.x = transforms[0].position.x - mapSize;
	            t.position = pos;

				transforms[2] = transforms[1];
				transforms[1] = transforms[0];
				transforms[0] = t;
	        }

		}
	}
}
