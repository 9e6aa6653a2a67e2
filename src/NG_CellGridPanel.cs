/*
 * Collects named child objects from each cell of a grid into per-cell arrays. Subclasses fill
 * nguiNodeNames and nguiButtonNames and then call InitNodeList; afterwards nodesList[cell][k]
 * holds the NGUI_Node whose name is nguiNodeNames[k], and buttonsList likewise.
 */
using UnityEngine;
using System.Collections.Generic;

public class NG_CellGridPanel : MonoBehaviour
{
    public Transform grid;
	
	public int numberOfCells{
		get{
			return grid.childCount;
		}
	}
	
	protected List<NGUI_Node[]> nodesList = new List<NGUI_Node[]>();
	protected List<NGUI_Button[]> buttonsList = new List<NGUI_Button[]>();
	
	protected string[] nguiNodeNames = new string[]{};
	protected string[] nguiButtonNames = new string[]{};
	
	public virtual void InitNodeList(){
		// Cells are indexed in sorted order, so the row index matches the sorted position, not the
		// hierarchy order.
		Transform[] childs = grid.GetSortedChildsTransformArray();
		
		for(int i=0;i<childs.Length;i++){
			// One row per cell is appended without clearing the lists first; a slot stays null
			// when a cell has no direct child with that name.
			nodesList.Add(new NGUI_Node[nguiNodeNames.Length]);
			buttonsList.Add(new NGUI_Button[nguiButtonNames.Length]);
		}
		
		for(int iChild=0;iChild<childs.Length;iChild++){
			// Only direct children of each cell are searched; a matching name deeper in the
			// hierarchy is not found.
			foreach(Transform gridItem_ in childs[iChild]){
				for(int i=0;i<nguiNodeNames.Length;i++){
					if(gridItem_.name ==	nguiNodeNames[i]){
						nodesList[iChild][i] 	= gridItem_.GetComponent<NGUI_Node>();	
					}
					
				}
			
				for(int i=0;i<nguiButtonNames.Length;i++){
					if(gridItem_.name ==	nguiButtonNames[i]){
						buttonsList[iChild][i] = gridItem_.GetComponent<NGUI_Button>();	
					}
					
				}
			}
		}
	}	
}
