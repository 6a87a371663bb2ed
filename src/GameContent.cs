/*
 * Holds the game's global state in static fields: currency, level and hair unlocks, the chosen
 * player animal and a table of animal stats. Load rebuilds that state from PlayerPrefs. On a first
 * run it falls back to New, which seeds defaults and writes them straight back through Save. On
 * load, the minutes since the last saved time are charged against each living animal's hunger, and
 * an animal that reaches zero dies and has its stats reset. The player getters index the animals
 * table, so Load or New must run first. AwardSomething changes gold or diamonds and pushes the new
 * total to registered text meshes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameContent {
	/// <summary>
	/// Matches the seven entries of the levels array that New creates and the seven-character
	/// default that Load uses.
	/// </summary>
	public static int levelsCount = 7;
	/// <summary>
	/// Maps AnimalType to Animal. Load or New fills it with one entry per animal type, and it is
	/// null until then.
	/// </summary>
	public static Hashtable animals;
	/// <summary>
	/// Text meshes that show the gold total; AwardSomething rewrites each one when gold changes.
	/// Load or New creates this list, so the Add and Remove methods need one of those to have run.
	/// </summary>
	public static List<TextMesh> goldTMs;
	public static List<TextMesh> diamondTMs;
	
	//---[animal stuff]--------------------
	public static int hp = 100;
	/// <summary>
	/// These defaults only apply until Load or New runs: New sets 200 gold, 20 diamonds, 5 food and
	/// 2 coconuts, and Load reads the saved values.
	/// </summary>
	public static int gold = 100;
	public static int diamonds = 5;
	public static int food = 65; //starting food variable (food option)
	public static int coconuts = 3;
	
	public static AnimalType playerAnimal;
	public static int hairId;
	
	/// <summary>
	/// Load does not read this, so a loaded game keeps this default of true; only New sets it to
	/// false.
	/// </summary>
	public static bool tutorialDone = true;
	//-------------------------------------
	
	private static AspectRatio pAspectRatio = AspectRatio.RatioUnset;
	/// <summary>
	/// Computed from the screen size on first read and then cached. Assigning a value overrides the
	/// cache, and assigning RatioUnset makes the next read recompute.
	/// </summary>
	public static AspectRatio aspectRatio
	{
	    get
	    {
	        if (pAspectRatio == AspectRatio.RatioUnset)
	        {
	            pAspectRatio = GetAspectRatio();
	        }
	        return pAspectRatio;
	    }
	    set
	    {
	        pAspectRatio = value;
	    }
	}
	
	private static AspectRatio GetAspectRatio()
	{
	    // Width over height, accepted within 0.05 of each supported ratio: 1024x768 gives 1.333
	    // (4:3), 960x640 gives 1.5 (3:2), 1920x1080 gives 1.778 (16:9).
	    float ratio = (float)Screen.width / Screen.height;
	    
	    if (ratio > 4.0f / 3.0f - 0.05f && ratio < 4.0f / 3.0f + 0.05f)
	    {
	        return AspectRatio.Ratio43;
	    }
	    if (ratio > 1.5f - 0.05f && ratio < 1.5f + 0.05f)
	    {
	        return AspectRatio.Ratio32;
	    }
	    if (ratio > 16.0f / 9.0f - 0.05f && ratio < 16.0f / 9.0f + 0.05f)
	    {
	        return AspectRatio.Ratio169;
	    }
	    
	   // Anything outside the three bands, such as 2.0, logs a warning and is treated as 4:3.
	   Debug.LogWarning("Unsupported ratio");
	   return AspectRatio.Ratio43;
	}
	
	

	public static Animal getAnimal (AnimalType at){
		
			// A Hashtable returns null for a missing key, so an unknown type yields null rather
			// than throwing.
			return (Animal)animals[at];
	}
	
	public static GameObject getPlayerAnimal(){
		Animal player = (Animal)animals[playerAnimal];
		return player.animal_model;
	}
	
	public static GameObject getPlayerTarzan(){
		Animal player = (Animal)animals[playerAnimal];
		return player.tarzan_model;
	}
	
	public static GameObject getPlayerTarzanHair(){
		Animal player = (Animal)animals[playerAnimal];
		return player.animal_model;
	}	
	
	public static bool getPlayerJumpAllowed(){
		Animal player = (Animal)animals[playerAnimal];
		return player.jump;
	}
	
	public static bool getPlayerShootAllowed(){
		Animal player = (Animal)animals[playerAnimal];
		// Shooting needs both the animal's shoot flag and at least one coconut.
		if(player.shoot && coconuts>0) return true;
		return false;
	}
	
	public static float getYpos(){
		Animal player = (Animal)animals[playerAnimal];
		return player.posY;
	}
	
	public static float getAgility(){
		Animal player = (Animal)animals[playerAnimal];
		return player.agility;
	}
	
	//-------------------------------------
    //-[serialization and initialization]-
    //-------------------------------------
    public static bool introShown = false;
    public static bool bongoCatch = false;
    public static bool[] hair;
    public static int[] levels;
    public static int lastPlayedLevel = 1;
    
    public static bool initialFBOverlayShowed = false;
    public static bool fbAllowed = false;
    public static bool StartAvd = false;
    public static System.DateTime lastTime;
    
	public static int curStrip;

    /// <summary>
    /// Writes all state to PlayerPrefs and flushes at the end. The hair, levels and animals fields
    /// must be non-null, which holds once Load or New has run.
    /// </summary>
    public static void Save()
    {
    	AchievementMenu.Save();
        PlayerPrefs.SetInt("IntroShown", introShown ? 1 : 0);
        
        // Load checks this flag to choose between reading saved data and starting New.
        PlayerPrefs.SetInt("DataSaved", 1); //game data saved
        
        //saving hair items
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        foreach(bool onoff in hair)
        {
            // Each hair slot becomes one character, so the New defaults encode as 10000.
            sb.Append(onoff ? 1 : 0);
        }
        PlayerPrefs.SetString("Hair", sb.ToString());
        
        //saving level progress
        sb.Remove(0, sb.Length);
        foreach(int unlocked in levels)
        {
            // Each level value is appended as decimal text. Load reads back one character per
            // entry, so values are expected to stay single digits; for example {1,0,0,0,0,0,0}
            // becomes 1000000.
            sb.Append(unlocked);
        }
        PlayerPrefs.SetString("Levels", sb.ToString());
        PlayerPrefs.SetInt("LastLevel", GameContent.lastPlayedLevel);
    	
    	PlayerPrefs.SetInt("gold", gold);
        PlayerPrefs.SetInt("diamonds", diamonds);
        PlayerPrefs.SetInt("food", food);
        PlayerPrefs.SetInt("coconuts", coconuts);
        
        PlayerPrefs.SetInt("LastAnimal", (int)playerAnimal);
        PlayerPrefs.SetInt("LastHair", hairId);
        
        PlayerPrefs.SetInt("FBOverlayShowed", initialFBOverlayShowed ? 1 : 0);
        PlayerPrefs.SetInt("FBAllowed", fbAllowed ? 1 : 0);
        
        
        // Each animal's values go under its prefsName plus a suffix. Load reads the same keys, so
        // both sides must use identical spellings, including Strenght.
        foreach (Animal a in animals.Values){
        	PlayerPrefs.SetInt(a.prefsName+"_State", (int)a.state);
			PlayerPrefs.SetInt(a.prefsName+"_Agility", a.agility);
        	PlayerPrefs.SetInt(a.prefsName+"_maxHunger", a.maxHunger);
        	PlayerPrefs.SetInt(a.prefsName+"_Strenght", a.strenght);
        	PlayerPrefs.SetInt(a.prefsName+"_Thirst", a.thirst);
			PlayerPrefs.SetInt(a.prefsName+"_Hunger", a.hunger);
        }

        System.DateTime dt = System.DateTime.Now;
       	// Stored to the minute as five unpadded numbers joined by dots; Load splits this on the
       	// dots and rebuilds a DateTime with seconds set to zero.
       	string time = dt.Year +"."+ dt.Month +"."+ dt.Day+"."+ dt.Hour + "." + dt.Minute;
        
	    PlayerPrefs.SetString("LastDate", time);
        PlayerPrefs.SetInt("OverlayCount", tjOverlayCount);
        PlayerPrefs.Save();
    }

    public static void Load()
    {
    	GlobalAdvert.FullScreenAdv = 1 ;
          Debug.Log("Reklama full za:  " + GlobalAdvert.FullScreenAdv );
        // A missing flag reads as 0 and leads to New, which saves, so the next launch takes the
        // load path.
        if (PlayerPrefs.GetInt("DataSaved", 0) != 1)
        {
            New();
            return;
        }
        
    	Debug.Log("Load GameContent");	
    	AchievementMenu.Load();
        initialized = true;
    	
        introShown = PlayerPrefs.GetInt("IntroShown", 0) == 1;
        
        // The default gives five hair slots with only the first unlocked; any character other than
        // 1 reads as locked.
        hair = System.Array.ConvertAll<char, bool>(PlayerPrefs.GetString("Hair", "10000").ToCharArray(),
        delegate(char c)
        {
            return c == '1';
        });

        // Each character becomes one level value, and non-digits read as 0.
        levels = System.Array.ConvertAll<char, int>(PlayerPrefs.GetString("Levels", "1000000").ToCharArray(),
        delegate(char c)
        {
            if (c >= '0' && c <= '9')
            {
                return c - '0';
            }
            return 0;
        });
        
        lastPlayedLevel = PlayerPrefs.GetInt("LastLevel", 1);
    	
    	// These keys have no fallback, so a missing key reads as 0.
    	gold = PlayerPrefs.GetInt("gold");
        diamonds = PlayerPrefs.GetInt("diamonds");
        food = PlayerPrefs.GetInt("food");
        coconuts = PlayerPrefs.GetInt("coconuts");
        playerAnimal = (AnimalType) PlayerPrefs.GetInt("LastAnimal", 0);
        hairId = PlayerPrefs.GetInt("LastHair", 0);
        
        initialFBOverlayShowed = PlayerPrefs.GetInt("FBOverlayShowed", 0) == 1;
        fbAllowed = PlayerPrefs.GetInt("FBAllowed", 0) == 1;
        
		animals = new Hashtable(5);
		
    	// Only hunger has a fallback (4320); the other saved stats read 0 if absent. The position,
    	// the numeric argument after thirst and the two flags are fixed in code, not saved.
    	animals.Add(AnimalType.ARMADILO,new Animal("armadilo","ARMADILLO",AnimalType.ARMADILO,-2.15f,
			PlayerPrefs.GetInt("ARMADILLO_Agility"),//30
			PlayerPrefs.GetInt("ARMADILLO_Strenght"),//5
			PlayerPrefs.GetInt("ARMADILLO_Hunger",4320),//4320, max time for hungryness (trenutna vr.)
			PlayerPrefs.GetInt("ARMADILLO_maxHunger"),//4320 (max value)
			PlayerPrefs.GetInt("ARMADILLO_Thirst"),
			5,
			true,true,(AnimalState)PlayerPrefs.GetInt("ARMADILLO_State")));
		animals.Add(AnimalType.RHINO,new Animal("rhino","RHINO",AnimalType.RHINO,0.83f,
			PlayerPrefs.GetInt("RHINO_Agility"),//20
			PlayerPrefs.GetInt("RHINO_Strenght"),//30
			PlayerPrefs.GetInt("RHINO_Hunger",4320),//4320
			PlayerPrefs.GetInt("RHINO_maxHunger"),//4320
			PlayerPrefs.GetInt("RHINO_Thirst"),
			5,
			false,false,(AnimalState)PlayerPrefs.GetInt("RHINO_State")));
    	animals.Add(AnimalType.VULTURE,new Animal("vulture","VULTURE",AnimalType.VULTURE,4.35f,
			PlayerPrefs.GetInt("VULTURE_Agility"),//35
			PlayerPrefs.GetInt("VULTURE_Strenght"),//3
			PlayerPrefs.GetInt("VULTURE_Hunger",4320),//4320
			PlayerPrefs.GetInt("VULTURE_maxHunger"),//4320
			PlayerPrefs.GetInt("VULTURE_Thirst"),//35
			0,
			true,true,(AnimalState)PlayerPrefs.GetInt("VULTURE_State")));
		animals.Add(AnimalType.HIPO,new Animal("hipo","HIPPO",AnimalType.HIPO,0.2f,
			PlayerPrefs.GetInt("HIPPO_Agility"),//25
			PlayerPrefs.GetInt("HIPPO_Strenght"),//15
			PlayerPrefs.GetInt("HIPPO_Hunger",4320),//4320
			PlayerPrefs.GetInt("HIPPO_maxHunger"),//4320
			PlayerPrefs.GetInt("HIPPO_Thirst"),//30
			5,
			true,true,(AnimalState)PlayerPrefs.GetInt("HIPPO_State")));
		animals.Add(AnimalType.GORILLA,new Animal("gorilla","GORILLA",AnimalType.GORILLA,-1.9f,
			PlayerPrefs.GetInt("GORILLA_Agility"),//30
			PlayerPrefs.GetInt("GORILLA_Strenght"),//10
			PlayerPrefs.GetInt("GORILLA_Hunger",4320),//4320
			PlayerPrefs.GetInt("GORILLA_maxHunger"),//4320
			PlayerPrefs.GetInt("GORILLA_Thirst"),//20
			5,
			true,true,(AnimalState)PlayerPrefs.GetInt("GORILLA_State")));
		
		System.DateTime MyDate=System.DateTime.Now;
		
		string lastDate=PlayerPrefs.GetString("LastDate");
		string[] dVals = lastDate.Split('.');
		int[] dIVals = System.Array.ConvertAll<string, int>(dVals,delegate(string s){ return int.Parse(s); });
		
		// The parts are read in the order Save wrote them: year, month, day, hour, minute.
		System.DateTime lastd = new System.DateTime(dIVals[0],dIVals[1],dIVals[2],dIVals[3],dIVals[4],0);
		// Whole minutes since the last save; a clock moved back counts as none.
		int diff = System.Math.Max(0, (int)(MyDate - lastd).TotalMinutes);
		
		Debug.Log("Time since last launch: " + diff);
		
		//GameContent time elapsed variable
		TimeElapsedForAnimals(diff);
		// Defaults to 4 when never saved, the same value New uses.
		tjOverlayCount = PlayerPrefs.GetInt("OverlayCount", 4);
        
        // Load replaces both lists, so text meshes registered before it must register again.
        goldTMs = new List<TextMesh>();
		diamondTMs = new List<TextMesh>();
    }
    
    public static void MinuteElapsedForAnimals(){
    	// Charges one unit of hunger per call, so hunger counts minutes; 4320 is three days.
    	TimeElapsedForAnimals(1);	
    }
    
    /// <summary>
    /// Only Alive animals lose hunger. For example, hunger 4320 after 5000 minutes away drops to
    /// -680 and is clamped to 0; the animal becomes Dead and ResetAnimal restores its base stats.
    /// Locked and dead animals are left untouched.
    /// </summary>
    public static void TimeElapsedForAnimals(int time){
    	foreach (Animal a in animals.Values){
			if(a.state == AnimalState.Alive){
				a.hunger-=time;
				if( a.hunger <=0){
					a.hunger = 0;
					a.state = AnimalState.Dead;
					ResetAnimal(a);
				} 
			}
		}
    }
    
    /// <summary>
    /// Restores agility, strength and maxHunger to the values New starts with. Hunger, thirst and
    /// state stay as they are, and a type not listed is unchanged.
    /// </summary>
    public static void ResetAnimal(Animal animal)
    {
        switch (animal.type)
        {
            case AnimalType.VULTURE:
                animal.agility = 35;
                animal.strenght = 3;
                animal.maxHunger = 4320;
                break;
            case AnimalType.ARMADILO:
                animal.agility = 30;
                animal.strenght = 5;
                animal.maxHunger = 4320;
                break;
            case AnimalType.GORILLA:
                animal.agility = 30;
                animal.strenght = 10;
                animal.maxHunger = 4320;
                break;
            case AnimalType.HIPO:
                animal.agility = 25;
                animal.strenght = 15;
                animal.maxHunger = 4320;
                break;
            case AnimalType.RHINO:
                animal.agility = 20;
                animal.strenght = 30;
                animal.maxHunger = 4320;
                break;
        }
    }
    
    public static void CreateNotifsForHungryAnimals(){
		// Returns without doing anything until Load or New has set initialized.
		if(initialized){
			int ismallestHunger = int.MaxValue ;
			Animal animal = null;
			foreach (Animal a in animals.Values){
				if(a.state == AnimalState.Alive && a.hunger < ismallestHunger){
					animal = a;
				}
			}
		}
	}

    /// <summary>
    /// creates new game session
    /// </summary>
    public static void New()
    {
    	Debug.Log("New GameContent");
    	GlobalAdvert.FullScreenAdv = 1 ;
          Debug.Log("Reklama full za:  " + GlobalAdvert.FullScreenAdv );
        AchievementMenu.New();
        initialized = true;
        tutorialDone = false;
        introShown = false;
        
        hair = new bool[] { true, false, false, false, false };
        hairId = 0;
        
        levels = new int[] { 1, 0, 0, 0, 0, 0, 0 };
        lastPlayedLevel = 1;
        
        initialFBOverlayShowed = false;
        
        gold = 200;
        diamonds = 20;
        food = 5;
        
        coconuts = 2;
        
        
        animals = new Hashtable(5);
    	// Only the vulture starts Alive; the other animals start Locked.
    	animals.Add(AnimalType.VULTURE,new Animal("vulture","VULTURE",AnimalType.VULTURE,4.35f,35,3,4320,4320,35,0,true,true,AnimalState.Alive));
    	animals.Add(AnimalType.ARMADILO,new Animal("armadilo","ARMADILLO",AnimalType.ARMADILO,-2.15f,30,5,4320,4320,25,5,true,true,AnimalState.Locked));
		animals.Add(AnimalType.RHINO,new Animal("rhino","RHINO",AnimalType.RHINO,0.83f,20,30,4320,4320,20,5,false,false,AnimalState.Locked));
		animals.Add(AnimalType.HIPO,new Animal("hipo","HIPPO",AnimalType.HIPO,0.2f,25,15,4320,4320,30,5,true,true,AnimalState.Locked));
		animals.Add(AnimalType.GORILLA,new Animal("gorilla","GORILLA",AnimalType.GORILLA,-1.9f,30,10,4320,4320,20,5,true,true,AnimalState.Locked));
		
		goldTMs = new List<TextMesh>();
		diamondTMs = new List<TextMesh>();
		
		tjOverlayCount = 4;
        
        // Saving here sets DataSaved, so the next Load reads these values instead of calling New
        // again.
        Save();
    }
    
    /// <summary>
    /// Type 0 adds to gold, type 1 adds to diamonds, and any other type changes nothing. A negative
    /// amount subtracts.
    /// </summary>
    public static void AwardSomething(int type, int amount, bool silent)
	{
		if (type == 0)
		{
			gold += amount;
			foreach (TextMesh tm in goldTMs)
			{
				// Destroyed Unity objects compare equal to null, so stale meshes are skipped
				// rather than written to.
				if (tm != null)
				{
					tm.text = gold.ToString();
				}
			}
		}
		else if (type == 1)
		{
			diamonds += amount;
			
			foreach (TextMesh tm in diamondTMs)
			{
				if (tm != null)
				{
					tm.text = diamonds.ToString();
				}
			}
		}
		
		// Unless silent, the first GameController found is paused, but only in a scene whose name
		// contains level.
		if (!silent && Application.loadedLevelName.Contains("level"))
		{
			GameController[] gcs = GameObject.FindSceneObjectsOfType(typeof(GameController)) as GameController[];
			if (gcs != null && gcs.Length > 0)
			{
				gcs[0].PauseAction();
			}
			else
			{
				Debug.LogWarning("[RewardPopup] Cant find GC in level");
			}
		}
	}
    
    public static void AddGoldTM(TextMesh tm)
	{
		// Registering the same mesh twice is ignored, so each mesh is updated once per award.
		if (!goldTMs.Contains(tm))
		{
			goldTMs.Add(tm);
		}
	}
	
	public static void RemoveGoldTM(TextMesh tm)
	{
		if (goldTMs.Contains(tm))
		{
			goldTMs.Remove(tm);
		}
	}
	
	public static void AddDiamondTM(TextMesh tm)
	{
		if (!diamondTMs.Contains(tm))
		{
			diamondTMs.Add(tm);
		}
	}
	
	public static void RemoveDiamondTM(TextMesh tm)
	{
		if (diamondTMs.Contains(tm))
		{
			diamondTMs.Remove(tm);
		}
	}

    public static bool initialized = false;
    
	public static int tjOverlayCount;
    public static int popupCount;
}
