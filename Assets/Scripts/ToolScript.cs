/*
 * Holds an id, a number, a name and nine item strings behind getters and setters.
 */
using UnityEngine;

public class ToolScript {
 private int number;
 private string name;
 private int id;
 private string[] item=new string[9];
	
	
	
	public void setId(int _id){
	  id=_id;	
	}
	
	public int getId(){
		return id;
	}
	
	public void  setNumber(int _number){
		number=_number;
	}
	
	public int getNumber(){
		return number;	
	}
	
	public void setName(string _name){
	    name=_name;
	}
	
	public string getName(){
		return name;
	}
	
   /// <summary>
   /// Copies the first nine entries, so a shorter array throws and later changes to it do not reach
   /// this object.
   /// </summary>
   public void setItem(string[] _item){
      for(int i=0;i<item.Length;i++){
	      item[i]=_item[i];
      }
	}
	 
   /// <summary>
   /// Returns a copy, so callers cannot change the stored items.
   /// </summary>
   public string[] getItem(){
	   string[] temp=new string[item.Length];
	   for(int i=0;i<item.Length;i++){
		    temp[i]=item[i];
	   }
	   return temp;
   }
	
}
