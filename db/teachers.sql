-- Schema of the 43_pVelvovel database in SQLite's dialect, with plain data to start from.
CREATE TABLE Gender (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    Gender TEXT
);

CREATE TABLE Subject (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    Name TEXT
);

CREATE TABLE Course (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    Name TEXT,
    Duration INTEGER
);

CREATE TABLE Teacher (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    Surname TEXT,
    Name TEXT,
    Patronymic TEXT,
    Gender INTEGER CONSTRAINT FK_Teacher_Gender REFERENCES Gender (ID),
    Birthday TEXT,
    Experience INTEGER,
    Email TEXT,
    Phone TEXT
);

CREATE TABLE SubjectsTaught (
    ID_ST INTEGER PRIMARY KEY AUTOINCREMENT,
    ID_Teacher INTEGER NOT NULL CONSTRAINT FK_SubjectsTaught_Teacher REFERENCES Teacher (ID) ON DELETE CASCADE,
    ID_Subject INTEGER NOT NULL CONSTRAINT FK_SubjectsTaught_Subject REFERENCES Subject (ID)
);

CREATE TABLE TeacherCourse (
    ID_TC INTEGER PRIMARY KEY AUTOINCREMENT,
    ID_Teacher INTEGER NOT NULL CONSTRAINT FK_TeacherCourse_Teacher REFERENCES Teacher (ID) ON DELETE CASCADE,
    ID_Course INTEGER NOT NULL CONSTRAINT FK_TeacherCourse_Course REFERENCES Course (ID)
);

INSERT INTO Gender (ID, Gender) VALUES (1, 'Женский'), (2, 'Мужской');

INSERT INTO Subject (ID, Name) VALUES
    (1, 'Математика'), (2, 'Физика'), (3, 'Информатика'), (4, 'Русский язык');

INSERT INTO Course (ID, Name, Duration) VALUES
    (1, 'Цифровая грамотность педагога', 36),
    (2, 'Методика преподавания', 72),
    (3, 'Оказание первой помощи', 16);

INSERT INTO Teacher (ID, Surname, Name, Patronymic, Gender, Birthday, Experience, Email, Phone) VALUES
    (1, 'Иванов', 'Иван', 'Иванович', 2, '1980-05-12 00:00:00', 150, 'ivanov@school.example', '89001234567'),
    (2, 'Петрова', 'Анна', 'Сергеевна', 1, '1990-10-03 00:00:00', 26, 'petrova@school.example', NULL),
    (3, 'Сидоров', 'Пётр', 'Алексеевич', 2, '1975-01-20 00:00:00', 253, 'sidorov@school.example', '89007654321');

INSERT INTO TeacherCourse (ID_Teacher, ID_Course) VALUES (1, 1), (1, 2), (2, 3), (3, 1), (3, 2), (3, 3);

INSERT INTO SubjectsTaught (ID_Teacher, ID_Subject) VALUES (1, 1), (1, 2), (2, 4), (3, 3), (3, 1);
