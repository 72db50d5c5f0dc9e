using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Sight : MonoBehaviour
{
    [SerializeField] private float sightDistance = 3f;
    /// <summary>
    /// By default this covers every layer except layer 2, Unity's Ignore Raycast.
    /// </summary>
    [SerializeField] private LayerMask targetLayerMask = ~(1 << 2);
    [SerializeField] private string[] targetTags = new string[] { "Player", "Plant" };

    /// <summary>
    /// Rebuilt every frame in the order OverlapCircleAll returns; RangeAlly reads index 0.
    /// </summary>
    public List<Collider2D> collidersInSight;

    // Update is called once per frame
    void Update()
    {
        // Creemos un circulo.
        Collider2D[] collidersInSightBuffer = Physics2D.OverlapCircleAll(transform.position, sightDistance, targetLayerMask.value);
        // Filtramos para quitar NO target tags. Esto sirve para que siempre 
        // tengamos a quien atacar.
        collidersInSight.Clear();
        // Tags must match exactly; colliders on a matched layer with other tags are dropped.
        foreach (Collider2D coll in collidersInSightBuffer)
        {
            if (targetTags.Contains(coll.tag))
            {
                collidersInSight.Add(coll);
            }
        }
    }

    // Esto se llama solo en editor, cuando estas adentro de la escena.
    private void OnDrawGizmos()
    {
        Gizmos.color = Color.magenta;
        Gizmos.DrawWireSphere(transform.position, sightDistance);
    }
}
