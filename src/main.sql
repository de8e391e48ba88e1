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

-- ねこさん: 3回より多く話しかけるとフラグ 2
INSERT INTO event (floor_code, distance, chara_code, chara_name, chara_name_en, chara_message, chara_message_en, chara_message2, chara_message2_en, chara_touch_cnt, chara_flag_on, flag_on) VALUES
  ('A', 2, 'Cat01', 'ねこさん', 'Cat', 'この先は魔物が出るよ。気をつけてね。', 'Monsters live further in. Take care.', 'しつこいなあ。分かれ道を左に行くと地下だよ。', 'You again? Take the left at the fork to go down.', 3, 2, 1);

-- フラグ 2 (ねこさんに何度も話しかけた) のときだけ
INSERT INTO event (floor_code, distance, condition_flag, condition_flag_expression, condition_flag_num, stage_message, stage_message_en) VALUES
  ('A', 3, 2, '==', 1, 'ねこさんの言葉を思い出した。分かれ道は左だ。', 'You remember the cat''s words: at the fork, go left.');

-- 地下のねこさん: フラグ 2 が立つと現れる。話しかけるとフラグ 70 (トゥルーエンディング)
INSERT INTO event (floor_code, distance, condition_flag, condition_flag_expression, condition_flag_num, chara_code, chara_name, chara_name_en, chara_message, chara_message_en, flag_on) VALUES
  ('B', 2, 2, '==', 1, 'Cat02', '長老ねこ', 'Elder Cat', 'よくここまで来たね。この洞窟の秘密を教えてあげよう。', 'You have come a long way. Let me tell you the secret of this cave.', 70);

-- 分かれ道: 左は地下へ、右は奥へ
INSERT INTO event (floor_code, distance, map_code, move_left, move_right, stage_message, stage_message_en) VALUES
  ('A', 4, 'S', 'B-1', 'A-5', '分かれ道だ。左に下り坂がある。', 'The path splits. A slope goes down to the left.');

-- 立て札とスイッチのあるステージ (Prefabs/Stage/A6)
INSERT INTO event (floor_code, distance, parts_code) VALUES
  ('A', 6, 'Sign');

-- アイテム 1 (力の実) を持っているときだけ
INSERT INTO event (floor_code, distance, condition_item_id, condition_item_expression, condition_item_num, stage_message, stage_message_en) VALUES
  ('A', 6, 1, '>=', 1, '力の実が岩を動かせそうだと告げている。', 'Your Power Fruit tells you the rock could be moved.');

-- 道をふさぐ敵
INSERT INTO event (floor_code, distance, enemy_code, stage_message, stage_message_en) VALUES
  ('A', 5, 'Golem', '大きな影が道をふさいでいる。', 'A huge shadow blocks the way.');

-- 行き止まり
INSERT INTO event (floor_code, distance, move_front, stage_message, stage_message_en) VALUES
  ('A', 7, 'none', '行き止まりだ。', 'A dead end.');

INSERT INTO enemy VALUES
  ('Slime', 'スライム', 'Slime', 1, 8, 6, 2, 4, 2, 5, 'ぷるぷるしている。', 'It wobbles.', 0, 5000),
  ('Bat', 'コウモリ', 'Bat', 2, 12, 7, 3, 8, 4, 8, '天井から飛んできた！', 'It swoops down from the ceiling!', 1, 3000),
  ('Goblin', 'ゴブリン', 'Goblin', 4, 30, 10, 6, 5, 5, 20, '棍棒を振り回している。', 'It swings a club.', 44, 2000),
  ('Golem', 'ゴーレム', 'Golem', 10, 200, 25, 12, 3, 3, 100, '岩の巨人が立ちはだかる。', 'A giant of rock stands in the way.', 60, 10000);

INSERT INTO enemy_condition VALUES
  ('A', 2, 7, 4000, 'Slime'),
  ('A', 2, 7, 2500, 'Bat'),
  ('A', 3, 7, 1000, 'Goblin');

INSERT INTO item VALUES
  (0, '命の実', 'Life Fruit', '最大HPが1上がる。', 'Max HP +1.'),
  (1, '力の実', 'Power Fruit', '力が1上がる。', 'STR +1.'),
  (2, '守りの実', 'Guard Fruit', '守りが1上がる。', 'DEF +1.'),
  (3, '素早さの実', 'Speed Fruit', '素早さが1上がる。', 'SPD +1.'),
  (4, '運の実', 'Luck Fruit', '運が1上がる。', 'LUK +1.'),
  (44, '弱体の粉', 'Weakening Dust', '敵のHPが0.01%下がる。', 'Enemies have 0.01% less HP.'),
  (60, '帰り道の地図', 'Way-back Map', '倒れたときに戻る歩数が1減る。', 'One step less to go back when you fall.');
