/*
 * Activates the assigned top menu object when the component starts.
 */
using UnityEngine;

public class MenuUtility : MonoBehaviour
{
    [SerializeField]
    private GameObject m_TopMenu;

    private void Start()
    {
        this.m_TopMenu.SetActive(true);
    }
}
