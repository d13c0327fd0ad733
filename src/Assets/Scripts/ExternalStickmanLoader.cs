/*
 * Imports JSON drawing assets into the first eight save slots when loadStickmen is set, then
 * clears the flag so the import runs once per setting. Each assigned asset's text is deserialized
 * to DrawingData and handed to SaveGameManager with its slot index.
 */
using UnityEngine;
using Newtonsoft.Json;

public class ExternalStickmanLoader : MonoBehaviour
{
    public TextAsset slot1;
    public TextAsset slot2;
    public TextAsset slot3;
    public TextAsset slot4;
    public TextAsset slot5;
    public TextAsset slot6;
    public TextAsset slot7;
    public TextAsset slot8;

    public bool loadStickmen;

    void Update()
    {
        if (loadStickmen)
        {
            LoadStickman(slot1, 0);
            LoadStickman(slot2, 1);
            LoadStickman(slot3, 2);
            LoadStickman(slot4, 3);
            LoadStickman(slot5, 4);
            LoadStickman(slot6, 5);
            LoadStickman(slot7, 6);
            LoadStickman(slot8, 7);

            loadStickmen = false;
        }
    }

    public void LoadStickman(TextAsset textAsset, short index)
    {
        // Empty slots are skipped, so that save index keeps whatever it already held.
        if (textAsset != null)
        {
            string dataAsJson = textAsset.ToString();

            DrawingData data = JsonConvert.DeserializeObject<DrawingData>(dataAsJson);

            SaveGameManager.instance.SaveDrawing(data, index);
        }
    }
}
