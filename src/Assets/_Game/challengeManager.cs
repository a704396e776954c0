/*
 * Keeps each challenge's progress in the saves under "challenge?tag=" plus its id and shows it as
 * progress/goal. Start shows each labelled challenge by adding 0. saveProgress adds an amount and
 * caps the total at the goal, so 45 of 50 plus 10 saves 50.
 */
using UnityEngine;
using TMPro;

// challenges by id: 1, 6 seconds survived; 2, 7 coins; 3, 8 score
public class challengeManager : MonoBehaviour
{
    public int[] goals;
    public TextMeshProUGUI[] labels;

    void Start()
    {
        for(int id = 0; id < labels.Length; id++)
        {
            if(labels[id] != null)
            {
                saveProgress(id, 0);
            }
        }
    }

    public void saveProgress(int id, int amount)
    {
        int progress = ES2.Exists("challenge?tag=" + id) ? ES2.Load<int>("challenge?tag=" + id) : 0;
        progress += amount;
        if(progress > goals[id])
        {
            progress = goals[id];
        }
        ES2.Save(progress, "challenge?tag=" + id);
        labels[id].text = progress + "/" + goals[id];
    }
}
