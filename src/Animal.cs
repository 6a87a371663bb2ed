/*
 * Plain data record for one playable animal: the constructor copies its stats and loads the animal
 * prefab and its "_tarzan" variant from Resources by name.
 */
using UnityEngine;

public enum AnimalType { VULTURE, ARMADILO, GORILLA, HIPO,RHINO};
public enum DropType { HP };
public enum AnimalState { Locked, Alive, Dead };

public class Animal{
	
	public GameObject animal_model;
	public GameObject tarzan_model;
	public GameObject hair_model;
	
	public int strenght;
	public int hunger;
	public int maxHunger;
	public int thirst;
	public int agility;
	
	public int cost = 5;
	public float posY;
	
	public bool jump,shoot;
	public AnimalType type;
	public AnimalState state;
	
	public string prefsName;
	
	/// <summary>
	/// Parameter names differ from the fields: speed fills agility, str fills strenght, currHung
	/// fills hunger, and price replaces the default cost of 5; hair_model is left unset.
	/// </summary>
	public Animal(string name, string pn, AnimalType t, float y, int speed, int str, int currHung, int maxHung, int thi, int price, bool jump_a, bool shoot_a, AnimalState s){
		prefsName=pn;
		type=t;
		animal_model=(GameObject)Resources.Load("Prefabs/Animals/"+name);
		tarzan_model=(GameObject)Resources.Load("Prefabs/Animals/"+name+"_tarzan");
		
		posY=y;
		agility=speed;
		jump=jump_a;
		shoot=shoot_a;
		strenght=str;
		
		maxHunger=maxHung;
		hunger=currHung;
		thirst=thi;
		cost=price;
		state = s;
	}

}
