/*
 * Decoration whose top surface accepts other decorations. A position qualifies when its offset
 * from the table's origin lies in the rectangle described by tableOffset and tableSize. Height is
 * read from the generated mesh.
 */
using UnityEngine;


namespace Wish {
public class Table : Decoration {
	[SerializeField] public Vector2Int tableOffset;
	[SerializeField] public Vector2Int tableSize;

	public virtual float Height(Vector3Int pos) {
		return Renderer.GetComponent<MeshGenerator>().Squares[0].TopRight.z / 24f / Constants.SQRT_TWO - graphics.position.z;
	}

	public virtual bool CanPlaceDecoration(Vector3Int pos) {
		// The lower bound is inclusive and the upper exclusive. Offset (1,1) with size (2,3), for
		// example, accepts x differences 1–2 and y differences 1–3.
		Vector2Int posDiff = new Vector2Int(pos.x - Position.x, pos.y - Position.y);
		return posDiff.x >= tableOffset.x && posDiff.x < tableOffset.x + tableSize.x && posDiff.y >= tableOffset.y && posDiff.y < tableOffset.y + tableSize.y;
	}
}
}
