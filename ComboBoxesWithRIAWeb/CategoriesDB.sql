CREATE DATABASE IF NOT EXISTS CategoriesDB;
CREATE TABLE IF NOT EXISTS CategoriesDB.Categories (
  CategoryID int NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Name varchar(50) NOT NULL,
  MasterID int NULL,
  CONSTRAINT FK_Categories_Categories FOREIGN KEY (MasterID) REFERENCES CategoriesDB.Categories (CategoryID)
);
CREATE USER IF NOT EXISTS 'categories'@'127.0.0.1' IDENTIFIED BY 'categories';
GRANT ALL ON CategoriesDB.* TO 'categories'@'127.0.0.1';
