/*
 * Forwards CallAttack to the Attack method of the Enemy on this object or a parent.
 */
using UnityEngine;

public class EnemyAnimationGestor : MonoBehaviour
{
    private Enemy myEnemy; 
    private void Awake()
    {
        myEnemy = GetComponentInParent<Enemy>();
    }
    public void CallAttack()
    {
        myEnemy.Attack(); 
    }
}
