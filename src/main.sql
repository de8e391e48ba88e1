-- ゲームデータ
CREATE TABLE event (
  floor_code TEXT NOT NULL,
  distance INTEGER NOT NULL,
  condition_flag INTEGER,
  condition_flag_expression TEXT,
  condition_flag_num INTEGER,
  condition_item_id INTEGER,
  condition_item_expression TEXT,
  condition_item_num INTEGER,
  map_code TEXT,
  move_front TEXT,
  move_back TEXT,
  move_left TEXT,
  move_right TEXT,
  stage_message TEXT,
  stage_message_en TEXT,
  enemy_code TEXT,
  chara_code TEXT,
  chara_name TEXT,
  chara_name_en TEXT,
  chara_message TEXT,
  chara_message_en TEXT,
  chara_message2 TEXT,
  chara_message2_en TEXT,
  chara_touch_cnt INTEGER,
  chara_flag_on INTEGER,
  flag_on INTEGER,
  x REAL,
  y REAL,
  item_id INTEGER,
  parts_code TEXT
);

CREATE TABLE enemy (
  enemy_code TEXT PRIMARY KEY,
  name TEXT NOT NULL,
  name_en TEXT NOT NULL,
  level INTEGER NOT NULL,
  hp INTEGER NOT NULL,
  str INTEGER NOT NULL,
  def INTEGER NOT NULL,
  speed INTEGER NOT NULL,
  luck INTEGER NOT NULL,
  exp INTEGER NOT NULL,
  message TEXT NOT NULL,
  message_en TEXT NOT NULL,
  item_id INTEGER NOT NULL,
  item_drop_rate INTEGER NOT NULL
);

-- encount: 10000 分の出現率
CREATE TABLE enemy_condition (
  floor_code TEXT NOT NULL,
  distance_from INTEGER NOT NULL,
  distance_to INTEGER NOT NULL,
  encount INTEGER NOT NULL,
  enemy_code TEXT NOT NULL
);

CREATE TABLE item (
  item_id INTEGER PRIMARY KEY,
  name TEXT NOT NULL,
  name_en TEXT NOT NULL,
  message TEXT NOT NULL,
  message_en TEXT NOT NULL
);

INSERT INTO event (floor_code, distance, stage_message, stage_message_en) VALUES
  ('A', 1, '洞窟の入り口だ。奥へ進もう。', 'The mouth of the cave. Let''s go deeper.'),
  ('B', 1, '地下に降りてきた。ひんやりしている。', 'You have come down a level. It is cold here.');

-- フラグ 2 (ねこさんに何度も話しかけた) のときだけ
INSERT INTO event (floor_code, distance, condition_flag, condition_flag_expression, condition_flag_num, stage_message, stage_message_en) VALUES
  ('A', 3, 2, '==', 1, 'ねこさんの言葉を思い出した。分かれ道は左だ。', 'You remember the cat''s words: at the fork, go left.');

-- 分かれ道: 左は地下へ、右は奥へ
INSERT INTO event (floor_code, distance, map_code, move_left, move_right, stage_message, stage_message_en) VALUES
  ('A', 4, 'S', 'B-1', 'A-5', '分かれ道だ。左に下り坂がある。', 'The path splits. A slope goes down to the left.');

-- アイテム 1 (力の実) を持っているときだけ
INSERT INTO event (floor_code, distance, condition_item_id, condition_item_expression, condition_item_num, stage_message, stage_message_en) VALUES
  ('A', 6, 1, '>=', 1, '力の実が岩を動かせそうだと告げている。', 'Your Power Fruit tells you the rock could be moved.');

-- 行き止まり
INSERT INTO event (floor_code, distance, move_front, stage_message, stage_message_en) VALUES
  ('A', 7, 'none', '行き止まりだ。', 'A dead end.');
