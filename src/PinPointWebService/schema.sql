-- The tables that SocketServer/DB/DBSchema.cs names, in MySQL's types.
CREATE TABLE IF NOT EXISTS ws_message_out (
    id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    ref_id INT,
    driver INT NOT NULL,
    msg TEXT
);

CREATE TABLE IF NOT EXISTS ws_message_in (
    id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    ref_id INT,
    msg TEXT
);

CREATE TABLE IF NOT EXISTS drivfile (
    DRIVER_CODE INT NOT NULL PRIMARY KEY,
    MDT_ID VARCHAR(20)
);
