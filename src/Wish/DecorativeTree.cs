/*
 * After the mesh is generated, writes the tree's world x and z into its material's _xOffset and
 * _ZVal.
 */
using UnityEngine;

namespace Wish
{
	public class DecorativeTree : Entity {
		protected override void Awake()
		{
			base.Awake();
			MeshGenerator gen = Graphics.GetComponent<MeshGenerator>();
			gen.OnMeshGenerated += () => {
				graphics.GetComponent<Renderer>().material.SetFloat("_xOffset", transform.position.x);
				graphics.GetComponent<Renderer>().material.SetFloat("_ZVal", transform.position.z);
			};  
		}
	}
}
