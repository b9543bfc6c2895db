-- The phone model database (MobileDatabase, LocalDataProvider): the file data/mobile under the program's
-- working folder. One row per model; DatabaseVersion holds the one version string of the data.
CREATE TABLE IF NOT EXISTS mobile_model_data (
    rowid INTEGER PRIMARY KEY AUTOINCREMENT,
    MODEL_NAME varchar,
    MODEL_ID varchar,
    USB_ID varchar,
    VID varchar,
    HID varchar,
    VENDOR_NAME varchar
);
CREATE TABLE IF NOT EXISTS DatabaseVersion (Version Char(36) NOT NULL);
