using ScriptableObjectArchitecture;
using TMPro;
using UnityEngine;

public class UpdateLifeAvatarUI : MonoBehaviour
{
    public TMP_Text currentPVText;
    public TMP_Text maxHPText;
    public IntReference currentPV;
    public IntReference maxHP;

    // Start is called before the first frame update
    void Start()
    {
        // Max HP is read only once, at start, so later changes to it never reach the label.
        maxHPText.text= maxHP.Value.ToString();
    }

    // Update is called once per frame
    void Update()
    {
        currentPVText.text= currentPV.Value.ToString();
    }
}
