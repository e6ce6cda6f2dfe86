-- The shared database of the desktop program and the service, in SQLite's SQL (see stubs/OleDb.cs).
-- jetdate() is the stand-in provider's function that turns text written into a DATETIME column
-- into a date as Jet stores it ('yyyy-MM-dd HH:mm:ss').

CREATE TABLE Campaign (
    in_cid INTEGER PRIMARY KEY AUTOINCREMENT,
    tx_title TEXT,
    tx_mediaPath TEXT,
    tx_method TEXT,
    tm_start DATETIME,
    tm_end DATETIME,
    th_start DATETIME,
    th_end DATETIME,
    in_day TEXT,
    in_min TEXT,
    tm_cdate DATETIME DEFAULT (datetime('now','localtime')),
    in_succ INTEGER DEFAULT 0,
    in_fail INTEGER DEFAULT 0,
    in_web INTEGER DEFAULT 0,
    in_web_cid TEXT,
    in_finish INTEGER DEFAULT 0
);

CREATE TABLE BeamResult (
    SentID INTEGER PRIMARY KEY AUTOINCREMENT,
    SentName TEXT,
    SentBlueID TEXT,
    ClassOfDevice TEXT,
    ManuFacture TEXT,
    StatusCode TEXT,
    LastSeen DATETIME,
    LastUse DATETIME,
    FileName TEXT,
    InstalledServices TEXT,
    DuSec INTEGER,
    in_cid INTEGER,
    tm_update DATETIME DEFAULT (datetime('now','localtime'))
);

CREATE TABLE BeamReport (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    in_cid INTEGER,
    in_ResultID INTEGER,
    SentName TEXT,
    SentBlueID TEXT,
    ClassOfDevice TEXT,
    ManuFacture TEXT,
    StatusCode TEXT,
    FileName TEXT,
    LastSeen DATETIME,
    tm_Update DATETIME DEFAULT (datetime('now','localtime'))
);

CREATE TABLE BeamProcessQ (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    devicemac TEXT,
    in_cid INTEGER,
    procDate DATETIME DEFAULT (datetime('now','localtime'))
);

CREATE TABLE BluetoothSendStatus (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    tx_status TEXT,
    tm_add DATETIME DEFAULT (datetime('now','localtime'))
);

CREATE TABLE BluetoothDeviceListView (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    deviceaddress TEXT,
    devicename TEXT,
    classdevice TEXT
);

CREATE TABLE BluetoothDeviceInfo (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    BT_Name TEXT,
    BT_LmpSubversion TEXT,
    BT_Mac_Address TEXT,
    BT_Status TEXT,
    BT_Software_Stack TEXT,
    BT_Mode TEXT,
    BT_ClassOfDevice TEXT,
    BT_Device TEXT,
    BT_Manufacture TEXT
);

CREATE TABLE IgnoreList (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    devicemac TEXT,
    devicename TEXT
);

CREATE TABLE BluetoothManufactures (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    BluetoothManufactureUniqeID TEXT,
    BluetoothManufactureTEXT TEXT
);

CREATE TRIGGER Campaign_insert_dates AFTER INSERT ON Campaign BEGIN
    UPDATE Campaign SET tm_start = jetdate(tm_start), tm_end = jetdate(tm_end), th_start = jetdate(th_start),
        th_end = jetdate(th_end), tm_cdate = jetdate(tm_cdate) WHERE in_cid = NEW.in_cid;
END;

CREATE TRIGGER Campaign_update_dates AFTER UPDATE OF tm_start, tm_end, th_start, th_end ON Campaign BEGIN
    UPDATE Campaign SET tm_start = jetdate(tm_start), tm_end = jetdate(tm_end), th_start = jetdate(th_start),
        th_end = jetdate(th_end) WHERE in_cid = NEW.in_cid;
END;

CREATE TRIGGER BeamResult_insert_dates AFTER INSERT ON BeamResult BEGIN
    UPDATE BeamResult SET LastSeen = jetdate(LastSeen), LastUse = jetdate(LastUse) WHERE SentID = NEW.SentID;
END;
