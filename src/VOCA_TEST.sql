-- The local study record, one row per cell of the subject lists (grade A from No 1, B from 56, C from 111, D from 138).
-- prg_idx: 1-4 for grades A-D; unit and ps_idx: the cell's place in its grade list, from 1;
-- sec_no: 0 subject, 1 weekly review or irregular verb test, 2 long-term review or phrasal verb test.
CREATE TABLE Voca1StudyList (
	No INTEGER PRIMARY KEY,
	subject_name TEXT NOT NULL,
	prg_idx INTEGER,
	unit INTEGER,
	ps_idx INTEGER,
	sec_no INTEGER,
	attend_time INTEGER DEFAULT 0,
	attend_cnt INTEGER DEFAULT 0,
	attend_first_date TEXT DEFAULT '0000-00-00',
	attend_last_date TEXT DEFAULT '0000-00-00',
	is_passed TEXT DEFAULT 'N',
	pass_date TEXT DEFAULT '0000-00-00',
	score INTEGER DEFAULT 0,
	test_result TEXT DEFAULT '',
	incorrect_word_list TEXT DEFAULT '',
	study_word_cnt INTEGER DEFAULT NULL,
	correct_word_cnt INTEGER DEFAULT 0,
	correct_word_list TEXT DEFAULT '',
	vocabulary_word_list TEXT DEFAULT ''
);

INSERT INTO Voca1StudyList (No, subject_name, prg_idx, unit, ps_idx, sec_no) VALUES (1, 'Family', 1, 1, 1, 0);
INSERT INTO Voca1StudyList (No, subject_name, prg_idx, unit, ps_idx, sec_no) VALUES (2, 'School', 1, 2, 2, 0);
INSERT INTO Voca1StudyList (No, subject_name, prg_idx, unit, ps_idx, sec_no) VALUES (3, 'Food', 1, 3, 3, 0);
INSERT INTO Voca1StudyList (No, subject_name, prg_idx, unit, ps_idx, sec_no) VALUES (4, 'Animals', 1, 4, 4, 0);
INSERT INTO Voca1StudyList (No, subject_name, prg_idx, unit, ps_idx, sec_no) VALUES (5, 'Time', 1, 5, 5, 0);
INSERT INTO Voca1StudyList (No, subject_name, prg_idx, unit, ps_idx, sec_no) VALUES (6, 'Weekly Review', 1, 6, 6, 1);
INSERT INTO Voca1StudyList (No, subject_name, prg_idx, unit, ps_idx, sec_no) VALUES (7, 'Body', 1, 7, 7, 0);
INSERT INTO Voca1StudyList (No, subject_name, prg_idx, unit, ps_idx, sec_no) VALUES (8, 'Weather', 1, 8, 8, 0);
INSERT INTO Voca1StudyList (No, subject_name, prg_idx, unit, ps_idx, sec_no) VALUES (9, 'Colors', 1, 9, 9, 0);
INSERT INTO Voca1StudyList (No, subject_name, prg_idx, unit, ps_idx, sec_no) VALUES (10, 'Sports', 1, 10, 10, 0);
INSERT INTO Voca1StudyList (No, subject_name, prg_idx, unit, ps_idx, sec_no) VALUES (11, 'Feelings', 1, 11, 11, 0);
INSERT INTO Voca1StudyList (No, subject_name, prg_idx, unit, ps_idx, sec_no) VALUES (12, 'Weekly Review', 1, 12, 12, 1);
INSERT INTO Voca1StudyList (No, subject_name, prg_idx, unit, ps_idx, sec_no) VALUES (13, 'LongTerm Review', 1, 13, 13, 2);
INSERT INTO Voca1StudyList (No, subject_name, prg_idx, unit, ps_idx, sec_no) VALUES (56, 'Travel', 2, 1, 1, 0);
INSERT INTO Voca1StudyList (No, subject_name, prg_idx, unit, ps_idx, sec_no) VALUES (57, 'Health', 2, 2, 2, 0);
INSERT INTO Voca1StudyList (No, subject_name, prg_idx, unit, ps_idx, sec_no) VALUES (111, 'Environment', 3, 1, 1, 0);
INSERT INTO Voca1StudyList (No, subject_name, prg_idx, unit, ps_idx, sec_no) VALUES (112, 'Science', 3, 2, 2, 0);
INSERT INTO Voca1StudyList (No, subject_name, prg_idx, unit, ps_idx, sec_no) VALUES (138, 'A-B-C Verbs 1', 4, 1, 1, 0);
INSERT INTO Voca1StudyList (No, subject_name, prg_idx, unit, ps_idx, sec_no) VALUES (139, 'A-B-C Verbs 2', 4, 2, 2, 0);
INSERT INTO Voca1StudyList (No, subject_name, prg_idx, unit, ps_idx, sec_no) VALUES (140, 'A-B-B Verbs', 4, 3, 3, 0);
INSERT INTO Voca1StudyList (No, subject_name, prg_idx, unit, ps_idx, sec_no) VALUES (141, 'A-A-A Verbs', 4, 4, 4, 0);
INSERT INTO Voca1StudyList (No, subject_name, prg_idx, unit, ps_idx, sec_no) VALUES (142, 'Irregular Verb Test', 4, 5, 5, 1);
INSERT INTO Voca1StudyList (No, subject_name, prg_idx, unit, ps_idx, sec_no) VALUES (143, 'At Home', 4, 6, 6, 0);
INSERT INTO Voca1StudyList (No, subject_name, prg_idx, unit, ps_idx, sec_no) VALUES (144, 'At School', 4, 7, 7, 0);
INSERT INTO Voca1StudyList (No, subject_name, prg_idx, unit, ps_idx, sec_no) VALUES (145, 'Phrasal Verb Test', 4, 8, 8, 2);
