/*
 * Manages one lazily opened SQLite connection to a file under persistentDataPath, and a base class
 * that keeps one row object and writes it back through that connection. Any use of GameData.DB
 * opens the file and creates the tables and indices when no connection is open, so callers never
 * open it themselves. ClearGameData closes the connection and deletes the file along with
 * PlayerPrefs; the next DB access makes a fresh, empty database.
 */
using UnityEngine;
using SQLite;

public abstract class DBEntity<T>
{	
	protected bool isDirty = false;
	public bool IsDirty { get{return isDirty;} }
	public void SetDirty() {
		isDirty = true;
		// With immediateSync left true, each SetDirty writes the row at once; set it false to
		// batch changes until SyncData is called.
		if (immediateSync) {
			SyncData();
		}

	}

	public bool immediateSync = true;

	protected T data;

	public virtual void SyncData(){
		if (IsDirty && data != null){
			GameData.DB.Update(data);
		}

		isDirty = false;
	}

	public virtual void ClearData() {
		GameData.DB.Delete(data);
		data = default (T);
	}

	protected void CreateData(T d) {
		GameData.DB.Insert(d);
		data = d;
	}
	
	protected DBEntity(){
		
	}
}


public class GameData {
	
	private static GameData sharedInstance;
	private static string dbName = "GameData";
	
	private static SQLiteConnection db;

	
	// The shared private variable
	private static GameData SharedInstance {
		get{
			if (sharedInstance == null) {
				sharedInstance = new GameData ();
			}
			return sharedInstance;
		}
	}
	
	private static bool IsConnectionOpen { get { return db != null; } }
	
	public static SQLiteConnection DB {
		get {
			CheckConnection();
			return db;
		}
	}

	
	private static string DBPath {
		get {
			string fileName = dbName;
			string extension = System.IO.Path.GetExtension( dbName );
			if( string.IsNullOrEmpty( extension ) )
				fileName += ".sqlite";
			return System.IO.Path.Combine( UnityEngine.Application.persistentDataPath, fileName );
		}
	}
	
	private void CheckConnectionInternal() {
		if( !IsConnectionOpen ) {
			OpenDatabase();
			CreateTables();
			CreateIndices();
		}
	}
	
	private static void CheckConnection() {
		SharedInstance.CheckConnectionInternal();
	}

	~GameData() {
		CloseDatabase();
	}

	public static void ClearGameData() {
		PlayerPrefs.DeleteAll();
		DeleteDatabase();
	}

	private static void DeleteDatabase() {
		CloseDatabase();
		try {
			string dbPath = GameData.DBPath;
			if (System.IO.File.Exists(dbPath)) {
				System.IO.File.Delete(dbPath);
			}
		} catch (System.IO.IOException e) {
			Debug.Log(e);
		}
	}
	
	private static void OpenDatabase() {
		if( IsConnectionOpen ) {
			db.Close();
		}
		
		db = new SQLiteConnection( DBPath, false );
	}
	
	private static void CloseDatabase() {
		if ( IsConnectionOpen ){
			db.Close();
			db = null;
		}
	}
	
	private static void CreateTables() {
		
		db.CreateTable<UProfile>();
		db.CreateTable<PuppyScoreData>();
		db.CreateTable<LevelScoreData>();
		db.CreateTable<BadgeData>();
		db.CreateTable<AchievementData>();
	}

	private static void CreateIndices() {
		// The unique index on SlotId allows at most one profile row per slot.
		db.CreateIndex<UProfile>(p=>p.SlotId, true);
		db.CreateIndex<PuppyScoreData>(p=>p.UProfileId);
		db.CreateIndex<LevelScoreData>(l=>l.PuppyScoreDataId);
		db.CreateIndex<BadgeData>(b=>b.LevelScoreDataId);
		db.CreateIndex<AchievementData>(a=>a.PuppyId);

	}

}
