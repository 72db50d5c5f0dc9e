/*
 * Updates the attached NavMeshSurface's navigation data about once per second, using a countdown
 * that frame time reduces.
 */
using UnityEngine;
using UnityEngine.AI;
using NavMeshPlus.Components;

public class NavmeshUpdate : MonoBehaviour
{
    private NavMeshSurface navMeshSurface;
    /// <summary>
    /// The countdown starts full, so the first update comes about a second after start, not on the
    /// first frame.
    /// </summary>
    float TimeToUpdate = 1.0f;

    void Awake()
    {
        navMeshSurface = GetComponent<NavMeshSurface>();
        
    }

    // Update is called once per frame
    void Update()
    {
        if(TimeToUpdate <= 0.0f)
        {
            TimeToUpdate = 1.0f;
            navMeshSurface.UpdateNavMesh(navMeshSurface.navMeshData);
        }
        TimeToUpdate -= Time.deltaTime;
    }
}
