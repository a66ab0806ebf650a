-- The forms' database: the stand-in for System.Data.OleDb creates it from this file where it is missing.
-- The numbers are DOUBLE, of SQLite's REAL affinity: Mono.Data.Sqlite reads a column declared REAL as a float.
CREATE TABLE Raw_Material (Material_Name TEXT UNIQUE, Rate DOUBLE);
CREATE TABLE Product_Content (Product_Name TEXT, Material_Name TEXT, Quantity DOUBLE, Rate DOUBLE, Price DOUBLE);
CREATE TABLE Product_Price (Product_Name TEXT, Price DOUBLE);
