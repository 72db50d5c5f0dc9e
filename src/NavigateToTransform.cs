/*
 * Steers a NavMeshAgent toward a destination transform each frame, with the agent kept from
 * rotating the object or changing its up axis for 2D; with no destination it holds position. The
 * destination starts as the Tower-tagged object.
 */
using UnityEngine;
using UnityEngine.AI;

public class NavigateToTransform : MonoBehaviour
{
    public Transform transformGoTo;
    private NavMeshAgent navMeshAgent;
    [SerializeField] private Animator animator;

    private void Awake()
    {
        navMeshAgent = GetComponent<NavMeshAgent>();
        navMeshAgent.updateRotation = false;
        navMeshAgent.updateUpAxis = false;
    }

    private void Start()
    {
        transformGoTo = GameObject.FindGameObjectWithTag("Tower").transform;
    }

    private void Update()
    {
        animator.SetFloat("Velocity", (navMeshAgent.speed));
        if (navMeshAgent.enabled)
        {
            if (transformGoTo)
                navMeshAgent.SetDestination(transformGoTo.position);
            else
                navMeshAgent.SetDestination(transform.position);
        }
    }
}
