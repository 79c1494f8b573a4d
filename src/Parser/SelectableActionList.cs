using System.Collections.Generic;
using UnityEngine;

/* Class that manages a list of elements paired with an associated
   selection List<int>. The intended use is for selecting items in a List that are sort of out
   of view, without having to mess about with the GUI. As a bonus, the Selectable List matches
   the behavior of Selectable lists in many modern OS and desktop. */
[System.Serializable]
public class SelectableActionList {
    [SerializeField]
    private List<LabeledAction> elementList;
    /// <summary>
    /// Serialized, so it can be edited directly and may hold out-of-range or duplicate values. That
    /// is why the readers below check the range.
    /// </summary>
    [SerializeField]
    private List<int> selected;   

    public SelectableActionList() {
        elementList = new List<LabeledAction>();
        selected = new List<int>();
    }

    /* Returns the number of elements in the list. */
    public int Count(){
        return elementList.Count;
    }
    
    /* Returns the number of selected elements in the list. */
    public int SelectedCount(){
        return selected.Count;
    }
    
    /* Causes only the element at selectedIndex to become selected.
     * If selectedIndex is invalid, all elements are deselected. */
    public void ClickSelect(int selectedIndex){
        List<int> selectedList = this.selected;
        int listSize = this.elementList.Count;
        // Selecting an index in range deselects all other indexes, and
        // selects on the single index in range
        if (selectedIndex >= 0 && selectedIndex < listSize) {
            selectedList.Clear();
            // The single entry is also the anchor for the next ShiftClickSelect.
            selectedList.Add(selectedIndex);
        } else {
            // Selecting outside of indexes clears the selection.
            selectedList.Clear();
        }
    }
    
    /* Toggles the selection of the index at selectedIndex, leaving all other
     * indexes unaffected. If selectedIndex is invalid, all elements are deselected. */
    public void CtrlClickSelect(int selectedIndex) {
        List<int> selectedList = this.selected;
        int listSize = this.elementList.Count;
        // Selecting an index in range toggles its selection
        if (selectedIndex >= 0 && selectedIndex < listSize) {
            // Remove previous selection of index
            if (selectedList.Contains(selectedIndex)) {
                selectedList.Remove(selectedIndex);
            } else { // If not selected, select index, any others are unaffected
                // A newly toggled-on index is appended, so it becomes the anchor for
                // ShiftClickSelect.
                selectedList.Add(selectedIndex);
            }
        } else {
            // Selecting outside of index range deselects all
            selectedList.Clear();
        }
    }
    
    /* Selects all indexes between the last selected index and selectedIndex.
     * Walks up to selectedIndex if the last selected is less than selectedIndex, walks down 
     * to selectedIndex if last selected is greater than selectedIndex. */
    public void ShiftClickSelect(int selectedIndex) {
        List<int> selectedList = this.selected;
        int listSize = this.elementList.Count;
        // Selecting an index in range extends the selection up to that index
        if (selectedIndex >= 0 && selectedIndex < listSize) {
            if(selectedList.Count == 0) {
                selectedList.Add(selectedIndex);
            } 
            // Walk up to index from last selected
            else if (selectedList[selectedList.Count - 1] < selectedIndex) {
                // Each index is removed and re-added so it moves to the end of the selection, and
                // the clicked index ends up last as the anchor for the next shift-click. For
                // example, [2] shift-click 5 gives [2,3,4,5], then shift-click 3 gives [2,5,4,3].
                for(int i = selectedList[selectedList.Count - 1] + 1; i <= selectedIndex; i++) {
                    if (selectedList.Contains(i)) {
                        selectedList.Remove(i);
                    }
                    selectedList.Add(i);
                }
            } 
            // Walk down to index from last selected
            else if (selectedList[selectedList.Count - 1] > selectedIndex) {
                // Walking down re-appends each index the same way, and indexes above selectedIndex
                // that were already selected stay selected. If the last selected equals
                // selectedIndex, neither branch runs and nothing changes.
                for(int i = selectedList[selectedList.Count - 1] - 1; i >= selectedIndex; i--) {
                    if (selectedList.Contains(i)) {
                        selectedList.Remove(i);
                    }
                    selectedList.Add(i);
                }
            }
        } else {
            // Selecting outside of indexes clears the selection.
            selectedList.Clear();
        }
    }
    
    /* Selects every index. */
    public void SelectAll() {
        selected.Clear();
        for (int i = 0; i < elementList.Count; i++) {
            selected.Add(i);
        }
    }
    
    /* Clears the selection List<int>. This deselects all indexes. */
    public void Deselectall() {
        selected.Clear();
    }

    /* Returns whether the index is selected. */
    public bool IsSelected(int index) {
        return selected.Contains(index);
    }
    
    /* returns whether the list contains any valid selections. */
    public bool HasValidSelections() { 
        bool isValid = false;
        for(int i = 0; i < selected.Count; i++) {
            if(this.selected[i] >= 0 && this.selected[i] < this.elementList.Count) {
                isValid = true;
            }
        }
        return isValid;
    }
    
    /* Returns a copy of the unordered list containing the indexes that have been selected.
     * The list may contain invalid values, due to physical manipulation of the list in the
     * editor. */
    public List<int> GetSelectedIndexes() {
        return new List<int>(selected);
    }
    
    /* Returns a copy of the unordered list containing the contents at indexes that have been
     * selected. */
    public List<LabeledAction> GetSelectedElelemts() {
        List<LabeledAction> elements = new List<LabeledAction>();
        // Results follow selection order, not list order. Out-of-range entries are skipped, and a
        // duplicated index yields the element twice.
        for(int i = 0; i < selected.Count; i++) {
            if(this.selected[i] >= 0 && this.selected[i] < this.elementList.Count) {
                elements.Add(elementList[selected[i]]);
            }
        }
        return elements;
    }
    
    /* Returns the index of the most recently added index to the selection List<int>.
     * This index could be the lowest index out of the selection List<int>, the largest,
     * or somewhere in-between. */
    public int GetLastSelectedIndex() {
        if(selected.Count > 0) {
            // Only the last entry is checked. If it is out of range, the result is -1 even when
            // earlier entries are valid.
            if(selected[selected.Count - 1] >= 0 && selected[selected.Count - 1] < this.elementList.Count) {
                return selected[selected.Count - 1];
            } else {
                return -1;
            }
        } else {
            return -1;
        }
    }
    
    /* Returns the smallest index in range of the selected. */
    public int SmallestSelected() {
        // Count acts as a sentinel above any valid index, and isValid tells whether it was ever
        // replaced.
        int smallestIndex = this.elementList.Count;
        bool isValid = false;
        for(int i = 0; i < selected.Count; i++) {
            if(this.selected[i] >= 0 && this.selected[i] < this.elementList.Count 
                && this.selected[i] < smallestIndex) {
                smallestIndex = this.selected[i];
                isValid = true;
            }
        }
        return isValid ? smallestIndex : -1;
    }
    
    /* Returns the largest index in range of the selected. */
    public int LargestSelected() {
        // Stays -1 when no selected entry is in range.
        int largestIndex = -1;
        for(int i = 0; i < selected.Count; i++) {
            if(this.selected[i] >= 0 && this.selected[i] < this.elementList.Count 
                && largestIndex < this.selected[i]) {
                largestIndex = this.selected[i];
            }
        }
        return largestIndex;
    }
    
    /* Returns the element that is at the most recently selected index, 
     * This index could be the lowest index out of the selection List<int>, the largest, 
     * or somewhere in-between. */
    public LabeledAction GetLastSelectedElement() {
        if(selected.Count > 0) {
            if(selected[selected.Count - 1] >= 0 && selected[selected.Count - 1] < this.elementList.Count) {
                return this.elementList[selected[selected.Count - 1]];
            } else {
                return null;
            }
        } else {
            return null;
        }
    }
    
    /* Returns the LabeledAction at the given index in the list. */
    public LabeledAction GetAtIndex(int index) {
        if (index >= 0 && index < elementList.Count) {
            return elementList[index];
        } 
        else if (index < 0) { // index too low
            Debug.LogError("Selectable list GetAtIndex got an index below 0.");
            return null;
        } else { // index too high
            Debug.LogError("Selectable list GetAtIndex got an index overflow");
            return null;
        }
    }
    
    /* Sets the LabeledAction at the given index in the list with the LabeledAction to
     * set. */
    public void SetAtIndex(int index, LabeledAction valueToSet) {
        if (index >= 0 && index < elementList.Count) {
            elementList[index] = valueToSet;
        } 
        else if (index < 0) { // index too low
            Debug.LogError("Selectable list SetAtIndex got an index below 0.");
            return;
        } else { // index too high
            Debug.LogError("Selectable list SetAtIndex got an index overflow");
            return;
        }
    }

    /* Inserts one blank labeled-action per selected index directly below the largest
     * selected index, and selects the new elements.
     * If the list is empty, or the selection List<int> is empty, one blank element
     * is added at the end, and that element will be selected. */
    public void Add() {
        // An empty list gets one element, selected at index 0, whatever the selection holds.
        if (elementList.Count == 0) {
            elementList.Add(new LabeledAction());
            selected.Add(0);
        } else if (selected.Count == 0) {
            elementList.Add(new LabeledAction());                
            selected.Add(elementList.Count - 1);
        } else {
            // LargestSelected returns -1 when no selected entry is in range, so the new block then
            // starts at 1.
            int largestSelected = Mathf.Max(0,LargestSelected());
            int selectedCount = selected.Count;
            // The old indexes are dropped because the inserts shift the elements below them.
            selected.Clear();
            for(int i = 0; i < selectedCount; i++) {
                // New blank elements go in as one contiguous block right after the largest
                // selected index. For example, with largest 2 and three entries, elements are
                // inserted at 3, 4 and 5, and the selection becomes [3,4,5]. Out-of-range entries
                // still count toward the number inserted.
                elementList.Insert(largestSelected + 1 + i, new LabeledAction());                
                selected.Add(largestSelected + 1 + i);
            }
        }
    }
    
    /* Copies the selected labeled-actions, in list order, directly below the largest
     * selected index, and selects the copies.
     * If the list is empty, or the selection List<int> is empty, one blank element
     * is added at the end, and that element will be selected. */
    public void Copy() {
        if (elementList.Count == 0) {
            elementList.Add(new LabeledAction());
            selected.Add(0);
        } else if (selected.Count == 0) {
            elementList.Add(new LabeledAction());                
            selected.Add(elementList.Count - 1);
        } else {
            int largestSelected = Mathf.Max(0,LargestSelected());
            List<LabeledAction> elementToCopy = new List<LabeledAction>();
            // Walking the element list, not the selection, keeps the copies in list order whatever
            // the click order was. An index selected twice is copied once, and out-of-range
            // entries are skipped.
            for(int i = 0; i < this.elementList.Count; i++) {
                if(selected.Contains(i)) {
                    elementToCopy.Add(new LabeledAction(elementList[i]));
                }
            }
            selected.Clear();
            for(int i = 0; i < elementToCopy.Count; i++) {
                elementList.Insert(largestSelected + 1 + i, elementToCopy[i]);                
                selected.Add(largestSelected + 1 + i);
            }
        }
    }
    
    /* Removes the elements at the selected indexes, then selects the smallest previously
     * selected index, or the last element if that index is no longer valid.
     * If the selection List<int> is empty, nothing happens.
     * */
    public void Remove() {
        int selectedCount = selected.Count;
        // nothing selected, we do nothing
        if(selectedCount > 0) {

            // Taken before any removal, because afterwards the selection no longer holds the
            // removed indexes.
            int smallestSelected = this.SmallestSelected();
            for(int i = 0; i < selectedCount; i++) {
                
                int labToRemoveI = selected[0];
                int selectedToRemoveI = 0;
                
                // Each pass removes the largest remaining selected index, so removing it never
                // shifts the lower indexes still waiting to be removed. For example, with [1,3] on
                // five elements, 3 is removed and then 1, leaving three elements.
                for(int j = 1; j < selected.Count; j++) {
                    if (selected[j] > labToRemoveI) {
                        labToRemoveI = selected[j];
                        selectedToRemoveI = j;
                    }                
                }
                if (labToRemoveI >= 0 && labToRemoveI < this.elementList.Count) {
                    elementList.RemoveAt(labToRemoveI);
                    selected.RemoveAt(selectedToRemoveI);
                }
            }
            
            // If the smallest index fell past the new end, ClickSelect clears the selection and
            // the last element is selected instead. For example, [2] on three elements leaves two,
            // so 2 is cleared and 1 is selected. On an empty list both calls only clear.
            ClickSelect(smallestSelected);
            if(!HasValidSelections()){
                ClickSelect(elementList.Count - 1);
            }
        }
    }
    
    /* Moves the labeled action at the selected index up one position (index--), swapping
     * places with the element one above it to maintain ordered ness of the list. */
    private void MoveUp(int index) {
        // Index 0 is excluded because the first element has nowhere to move up.
        if(index > 0 && index < elementList.Count) {
            
            LabeledAction labToMove = elementList[index];
            
            elementList.RemoveAt(index);
            
            elementList.Insert(index - 1, labToMove);
            
            // get our indexes to decrement
            List<int> selectedToDecrement = new List<int>();
            for(int i = 0; i < selected.Count; i++) {
                if(selected[i] == index) {
                    selectedToDecrement.Add(i);
                }
            }
            
            // get our indexes to increment
            List<int> selectedToIncrement = new List<int>();
            for(int i = 0; i < selected.Count; i++) {
                if(selected[i] == index - 1) {
                    selectedToIncrement.Add(i);
                }
            }
            
            // decrement them
            for(int i = 0; i < selectedToDecrement.Count; i++) {
                selected[selectedToDecrement[i]]--;
            }
            
            // increment them
            for(int i = 0; i < selectedToIncrement.Count; i++) {
                selected[selectedToIncrement[i]]++;
            }
        }
    }
    
    /* Moves the labeled action at the selected index "down one" position (index++), swapping
     * places with the element one below it to maintain ordered ness of the list.
     * Nothing happens if we cannot move down, or are selecting an invalid index. */
    private void MoveDown(int index) {
        // The upper bound is Count - 1 because the last element has nowhere to move down.
        if(index >= 0 && index < elementList.Count - 1) {
            
            LabeledAction labToMove = elementList[index];
            
            elementList.RemoveAt(index);
            
            elementList.Insert(index + 1, labToMove);
            
            // get our indexes to increment
            List<int> selectedToDecrement = new List<int>();
            for(int i = 0; i < selected.Count; i++) {
                if(selected[i] == index) {
                    selectedToDecrement.Add(i);
                }
            }
            
            // get our indexes to decrement
            List<int> selectedToIncrement = new List<int>();
            for(int i = 0; i < selected.Count; i++) {
                if(selected[i] == index + 1) {
                    selectedToIncrement.Add(i);
                }
            }
            
            // increment them
            for(int i = 0; i < selectedToDecrement.Count; i++) {
                selected[selectedToDecrement[i]]++;
            }
            
            // decrement them
            for(int i = 0; i < selectedToIncrement.Count; i++) {
                selected[selectedToIncrement[i]]--;
            }
        }
    }
}
