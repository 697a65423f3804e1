/*
 * Base for skill-button controllers that holds item data and status.
 */
using UnityEngine;

public class ActSkillItemUiCtrl : UiCtrl {
    protected ActSkillItemUiData _uiData;

    protected ActSkillStatus _actSkillStatus;

    public int GetActSkillId() {
        return _uiData._actSkillId;
    }
}
