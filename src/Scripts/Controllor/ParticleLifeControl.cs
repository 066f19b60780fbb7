using UnityEngine;

// A bomb's blast effect (MgrGame.bombEffectPools): plays its particles, then goes back to its pool.
public class ParticleLifeControl : MonoBehaviour
{
    private const float minLife = 0.6f;

    public void InitParticle()
    {
        float life = minLife;
        ParticleSystem[] list = GetComponentsInChildren<ParticleSystem>();
        for (int i = 0; i < list.Length; i++)
        {
            ParticleSystem ps = list[i];
            ps.Stop();
            ps.Play();
            if (!ps.main.loop)
            {
                life = Mathf.Max(life, ps.main.duration + ps.main.startLifetime.constant);
            }
        }
        CancelInvoke("LifeEnd");
        Invoke("LifeEnd", life);
    }

    private void LifeEnd()
    {
        // the pooled object this effect belongs to (ObjectPools.GetObject adds PoolIndex)
        Transform root = transform;
        while (root != null && root.GetComponent<PoolIndex>() == null)
        {
            root = root.parent;
        }
        if (root != null && MgrGame.Instance != null)
        {
            MgrGame.Instance.bombEffectPools.PutObject(root.gameObject, root.GetComponent<PoolIndex>().poolIndex);
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
