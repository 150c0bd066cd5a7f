/*
 * Cycles a green light around the poles that are this object's children. Each cycle has a 1-second
 * change phase, then a 5-second phase with one pole tagged Green and the rest tagged Red.
 * yellowWait and greenWait start each other in turn, and Update moves the green pole's child 3
 * while check is set. Each pole is read by child index: 0 to 2 are renderer groups, 3 is moved and
 * reset to child 4's position, and 5 carries the tag.
 */
using UnityEngine;
using System.Collections;

public class SignalsHandling : MonoBehaviour
{
    [HideInInspector]
    public Transform[] m_poles;
    public Material[] signals_materials;
    int green_index = 0;

    bool check;
    void Awake()
    {
        m_poles = new Transform[this.transform.childCount];
        for (int i = 0; i < m_poles.Length; i++)
        {
            m_poles[i] = this.transform.GetChild(i);
        }
    }

    void Start()
    {
        StartCoroutine(yellowWait());
    }

    /// <summary>
    /// The pole at green_index is treated as outgoing. So on the first run from Start, pole 1 turns
    /// green first, or pole 0 if there is only one pole.
    /// </summary>
    IEnumerator yellowWait()
    {
        check = false;
        SetSignalMaterials(green_index, 0, 1);
        SetSignalMaterials(green_index, 2, 4);
        m_poles[green_index].GetChild(3).transform.position = m_poles[green_index].GetChild(4).transform.position;
        green_index++;
        if (green_index == m_poles.Length)
        {
            green_index = 0;
        }
        SetSignalMaterials(green_index, 1, 3);
        SetSignalMaterials(green_index, 2, 4);
        yield return new WaitForSeconds(1);

        // Material indexes 0 to 5 are used, so signals_materials needs at least six entries.
        for (int i = 0; i < m_poles.Length; i++)
        {
            if (i == green_index)
            {
                SetSignalMaterials(i, 0, 0);
                SetSignalMaterials(i, 1, 3);
                m_poles[i].GetChild(5).gameObject.tag = "Green";
                check = true;
            }
            else
            {
                SetSignalMaterials(i, 1, 2);
                m_poles[i].GetChild(5).gameObject.tag = "Red";
            }
            SetSignalMaterials(i, 2, 5);
        }
        StartCoroutine(greenWait(5));
    }

    /// <summary>
    /// Applies one material to every child renderer of the chosen group on one pole.
    /// </summary>
    void SetSignalMaterials(int poleIndex, int signalIndex, int materialIndex)
    {
        for (int i = 0; i < m_poles[poleIndex].GetChild(signalIndex).childCount; i++)
        {
            m_poles[poleIndex].GetChild(signalIndex).GetChild(i).GetComponent<Renderer>().material = signals_materials[materialIndex];
        }
    }
    void Update()
    {
        if (check)
        {
            // Translate uses local space by default, so child 3 moves 20 units along its own up
            // axis every frame, not every second.
            m_poles[green_index].GetChild(3).Translate(Vector3.up * 20);
        }
    }

    IEnumerator greenWait(float wait)
    {
        yield return new WaitForSeconds(wait);
        StartCoroutine(yellowWait());
    }
}
