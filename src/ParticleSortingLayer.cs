/*
 * Moves a particle system's renderer onto the "foreground" sorting layer at Start, then checks
 * every frame that its sorting order still equals m_SortingOrder and restores it if not.
 */
using UnityEngine;

/// <summary>
/// パーティクルのソートレイヤーを制御する.
/// ParticleSystemに対し、Start直後にLayer、Orderを設定する.
/// </summary>
public class ParticleSortingLayer : MonoBehaviour
{
    [SerializeField]
    private ParticleSystem m_ParticleSystme = null;
    [SerializeField]
    private int m_SortingOrder;

	void Start () {
        // With no system assigned, the one on this object is used. If there is none, the field
        // stays null and Update returns early, so nothing is ever set.
        if (m_ParticleSystme == null)
        {
            m_ParticleSystme = this.gameObject.GetComponent<ParticleSystem>();
            if (m_ParticleSystme == null)
            {
                return;
            }
        }
        m_ParticleSystme.GetComponent<Renderer>().sortingLayerName = "foreground";
        m_ParticleSystme.GetComponent<Renderer>().sortingOrder = m_SortingOrder;
    }

    void Update()
    {
        if (m_ParticleSystme == null)
        {
            return;
        }
        if (m_ParticleSystme.GetComponent<Renderer>().sortingOrder != m_SortingOrder)
        {
            m_ParticleSystme.GetComponent<Renderer>().sortingOrder = m_SortingOrder;
        }
    }
}
