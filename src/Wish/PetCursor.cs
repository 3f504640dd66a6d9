/*
 * Mouse-hover helpers: CursorOver logs when hovered, and PetCursor raycasts from the mouse each
 * frame against the interactables mask, up to 1000 units, printing any collider hit.
 */
using UnityEngine;

namespace Wish
{
    public class CursorOver : MonoBehaviour
    {
        protected virtual void OnMouseOver()
        {
            Debug.Log("Mouse over");
        }
    }
    
    public class PetCursor : MonoBehaviour
    {
        Pet pet;
        Ray ray;
        RaycastHit hit;

        void Awake()
        {
            pet = GetComponentInParent<Pet>();
            // Global setting: from here on every physics query in the scene also hits triggers.
            Physics.queriesHitTriggers = true;
        }

        // Update is called once per frame
        void Update()
        {
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out hit, 1000f, SingletonBehaviour<Prefabs>.Instance.interactables)) {
                print(hit.collider.name);
            }
        }
    }
}
