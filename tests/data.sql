delete from glaccts; delete from glmast; delete from gltran; delete from gltranlink;
insert into glaccts values (1, 'B01', 'Bank Account'), (1, 'C001', 'First Customer'), (1, 'C002', 'Second Customer');
insert into gltranlink values ('SI', 'S1', 'INV1', 'C001', null, 1000, null, 0), ('SI', 'S2', 'INV2', 'C001', null, 2800, null, null),
  ('SI', 'S3', 'INV3', 'C001', null, 400, null, 0), ('SI', 'S4', 'INV4', 'C001', null, 800, null, 0),
  ('JV', 'J1', 'INV4', null, 'C001', null, 800, 0), ('JV', 'J2', 'INV1', null, 'C001', null, 500, 1),
  ('SI', 'S9', 'INV9', 'C002', null, 700, null, 0), ('SI', 'S5', 'INV5', 'C002', null, 10005, null, 0);
insert into glmast values (1, 'CR', 'R1', 'B01', 'CH123', '2026-12-10', 'City Bank');
insert into gltran values (1, 'JV', 'J3', '2026-12-01', 1, 'C001', 'INV2', '2026-11-02', 'Return', 300, 'CR', -1, 0, 300, 0),
  (1, 'CR', 'R1', '2026-12-10', 1, 'B01', null, null, 'Cheque', 3000, 'DR', 1, 3000, 0, 0),
  (1, 'CR', 'R1', '2026-12-10', 2, 'C001', 'INV1', '2026-11-01', 'Receipt', 1000, 'CR', -1, 0, 1000, 0),
  (1, 'CR', 'R1', '2026-12-10', 3, 'C001', 'INV2', '2026-11-02', 'Receipt', 2000, 'CR', -1, 0, 2000, null),
  (1, 'CR', 'R1', '2026-12-10', 4, 'C001', 'INV3', '2026-11-03', 'Cancelled', 400, 'CR', -1, 0, 400, 1);
