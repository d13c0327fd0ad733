/*
 * Replaces the sibling UI Text's content with Localization.Get(key) on Start and each OnEnable,
 * also in edit mode.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class UnityLocalize : MonoBehaviour {

  private Text text;
  public string key;

  // Use this for initialization
  void Start () {
    OnLocalize();
  }

  void OnEnable ()  {
    OnLocalize();
  }

  void OnLocalize ()  {
    text = GetComponent<Text>();
    if (text) {
      // An empty key is filled from the Text's current content. From then on that stored key is
      // reused even after the text has been localized.
      if (string.IsNullOrEmpty(key)) {
        key = text.text;
      }
      if (!string.IsNullOrEmpty(key)) {
        text.text = Localization.Get(key);
      }
    }
  }
}
