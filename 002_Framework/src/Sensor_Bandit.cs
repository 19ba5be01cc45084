/*
 * Reports whether any 2D trigger overlap is present by counting enters and exits. State returns
 * false while a Disable timer is still running.
 */
using UnityEngine;

public class Sensor_Bandit : MonoBehaviour
{
    private int m_ColCount;
    private float m_DisableTimer;

    private void OnEnable()
    {
        m_ColCount = 0;
    }

    public bool State()
    {
        if (m_DisableTimer > 0)
            return false;

        return m_ColCount > 0;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        m_ColCount++;
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        m_ColCount--;
    }

    private void Update()
    {
        // The timer keeps falling below zero, and any value of zero or less counts as enabled.
        m_DisableTimer -= Time.deltaTime;
    }

    public void Disable(float duration)
    {
        m_DisableTimer = duration;
    }
}
