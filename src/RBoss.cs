/*
 * Forwards each call to the BossControl on this object or a parent, looked up again on every call;
 * ApplyDamage passes the amount through, so hits on this object damage the boss.
 */
using UnityEngine;

public class RBoss : MonoBehaviour {

    public int damage;
	// Use this for initialization
	void Start () {
		
	}

    public void Attack()
    {
        GetComponentInParent<BossControl>().Attack2();
    }

    public void Taunt()
    {
        GetComponentInParent<BossControl>().Taunt();
    }

    public void EndHit()
    {
        GetComponentInParent<BossControl>().EndHit();
    }
    public void FireL()
    {
        GetComponentInParent<BossControl>().FireL();
    }

    public void FireR()
    {
        GetComponentInParent<BossControl>().FireR();
    }
    public void ApplyDamage(float damage)
    {
        GetComponentInParent<BossControl>().ApplyDamage(damage);
    }
}
